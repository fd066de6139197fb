// Stand-in for the Firebase client for Unity the game uses (IFirebase, Firebase.CreateNew,
// FirebaseChangedEventArgs, IDataSnapshot; global namespace, as the callers have no using for it):
// no network, an in-memory tree per host, shared by every reference made for the same URL. SetValue
// replaces a node's value and children (null removes the node); ChildAdded fires for each child a node
// gains, and for the children already there when a handler is attached, in key order.
using System;
using System.Collections.Generic;

public interface IDataSnapshot {
	string Key { get; }
	/// <summary>The value set on the node, or null when it holds children instead.</summary>
	string StringValue { get; }
}

public class FirebaseChangedEventArgs : EventArgs {
	public IDataSnapshot DataSnapshot { get; private set; }
	public FirebaseChangedEventArgs(IDataSnapshot snapshot) { DataSnapshot = snapshot; }
}

public interface IFirebase {
	IFirebase Child(string name);
	void SetValue(string value);
	event EventHandler<FirebaseChangedEventArgs> ChildAdded;
}

public class Firebase : IFirebase {
	class Node {
		public string value;
		public SortedDictionary<string, Node> children = new SortedDictionary<string, Node>(StringComparer.Ordinal);
	}

	class Snapshot : IDataSnapshot {
		public string Key { get; set; }
		public string StringValue { get; set; }
	}

	static readonly object sync = new object();
	static readonly Dictionary<string, Node> roots = new Dictionary<string, Node>();
	static readonly Dictionary<string, List<EventHandler<FirebaseChangedEventArgs>>> childAdded = new Dictionary<string, List<EventHandler<FirebaseChangedEventArgs>>>();

	readonly string host;
	readonly string[] path;

	Firebase(string host, string[] path) { this.host = host; this.path = path; }

	/// <summary>A reference to the node the URL names ("https://app.firebaseio.com/a/b" is a/b under that host).</summary>
	public static IFirebase CreateNew(string url) {
		Uri uri;
		if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return new Firebase(url, new string[0]);
		return new Firebase(uri.GetLeftPart(UriPartial.Authority).ToLowerInvariant(), Split(Uri.UnescapeDataString(uri.AbsolutePath)));
	}

	static string[] Split(string p) { return p.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries); }

	string Id(int depth) { return host + "/" + string.Join("/", path, 0, depth); }

	public IFirebase Child(string name) {
		List<string> p = new List<string>(path);
		p.AddRange(Split(name));
		return new Firebase(host, p.ToArray());
	}

	public void SetValue(string value) {
		List<KeyValuePair<int, Node>> added = new List<KeyValuePair<int, Node>>();
		lock (sync) {
			Node node;
			if (!roots.TryGetValue(host, out node)) roots[host] = node = new Node();
			for (int i = 0; i < path.Length; i++) {
				Node next;
				if (!node.children.TryGetValue(path[i], out next)) {
					if (value == null) return;
					node.children[path[i]] = next = new Node();
					node.value = null;
					added.Add(new KeyValuePair<int, Node>(i, next));
				}
				if (value == null && i == path.Length - 1) { node.children.Remove(path[i]); return; }
				node = next;
			}
			node.value = value;
			node.children.Clear();
		}
		foreach (KeyValuePair<int, Node> a in added) Fire(a.Key, a.Value);
	}

	void Fire(int depth, Node node) {
		List<EventHandler<FirebaseChangedEventArgs>> handlers;
		lock (sync) {
			if (!childAdded.TryGetValue(Id(depth), out handlers)) return;
			handlers = new List<EventHandler<FirebaseChangedEventArgs>>(handlers);
		}
		FirebaseChangedEventArgs args = new FirebaseChangedEventArgs(new Snapshot { Key = path[depth], StringValue = node.value });
		IFirebase parent = new Firebase(host, new ArraySegment<string>(path, 0, depth).ToArray());
		foreach (EventHandler<FirebaseChangedEventArgs> h in handlers) h(parent, args);
	}

	public event EventHandler<FirebaseChangedEventArgs> ChildAdded {
		add {
			List<Snapshot> existing = new List<Snapshot>();
			lock (sync) {
				string id = Id(path.Length);
				if (!childAdded.ContainsKey(id)) childAdded[id] = new List<EventHandler<FirebaseChangedEventArgs>>();
				childAdded[id].Add(value);
				Node node;
				roots.TryGetValue(host, out node);
				for (int i = 0; i < path.Length && node != null; i++) node = node.children.TryGetValue(path[i], out Node next) ? next : null;
				if (node != null)
					foreach (KeyValuePair<string, Node> c in node.children) existing.Add(new Snapshot { Key = c.Key, StringValue = c.Value.value });
			}
			foreach (Snapshot s in existing) value(this, new FirebaseChangedEventArgs(s));
		}
		remove {
			lock (sync) {
				List<EventHandler<FirebaseChangedEventArgs>> handlers;
				if (childAdded.TryGetValue(Id(path.Length), out handlers)) handlers.Remove(value);
			}
		}
	}
}
