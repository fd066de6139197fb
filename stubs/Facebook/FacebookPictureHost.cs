// Stand-in for Facebook's Graph picture host (graph.facebook.com, the Facebook service), which the
// ranking, friend and talk rows load profile photos from: "http://graph.facebook.com/{id}/picture?..."
// through WWW answers a blank (white, opaque) square PNG, sized by width/height/type as Graph sizes
// it. Not part of the Facebook SDK: FB.Init registers it with the WWW stand-in, and a host that
// builds a scene without FB.Init can call Register itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

namespace Facebook {
	public static class FacebookPictureHost {
		public const string Host = "graph.facebook.com";
		const int DefaultSize = 50, MaxSize = 2048;

		/// <summary>Answers http:// and https://graph.facebook.com through WWW (safe to call again).</summary>
		public static void Register() {
			WWW.RegisterHandler("http://" + Host, Respond);
			WWW.RegisterHandler("https://" + Host, Respond);
		}

		/// <summary>The PNG for "/{id}/picture" (an optional "vN.M/" version first); null (404) for any other path.</summary>
		public static byte[] Respond(string url) {
			Uri u = new Uri(url);
			string[] parts = u.AbsolutePath.Trim('/').Split('/');
			int first = parts.Length == 3 && parts[0].StartsWith("v") ? 1 : 0;
			if (parts.Length - first != 2 || parts[first].Length == 0 || parts[first + 1] != "picture") return null;
			return BlankSquarePng(SizeFromQuery(ParseQuery(u.Query.TrimStart('?'))));
		}

		/// <summary>Graph's picture size: width or height if given (the larger), else type, else 50.</summary>
		public static int SizeFromQuery(Dictionary<string, string> args) {
			int size = 0;
			foreach (string key in new[] { "width", "height" }) {
				if (args.TryGetValue(key, out string v) && int.TryParse(v, out int n)) size = Math.Max(size, n);
			}
			if (size <= 0 && args.TryGetValue("type", out string type)) {
				size = type == "large" ? 200 : type == "normal" ? 100 : DefaultSize;
			}
			if (size <= 0) size = DefaultSize;
			return Math.Min(size, MaxSize);
		}

		public static Dictionary<string, string> ParseQuery(string query) {
			Dictionary<string, string> args = new Dictionary<string, string>();
			foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				string k = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
				string v = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				args[k] = v;
			}
			return args;
		}

		/// <summary>A white, opaque size x size PNG (8-bit RGB, no interlace).</summary>
		public static byte[] BlankSquarePng(int size) {
			byte[] raw = new byte[size * (1 + size * 3)];
			for (int y = 0; y < size; y++) {
				int row = y * (1 + size * 3);
				raw[row] = 0; // filter: none
				for (int i = 1; i <= size * 3; i++) raw[row + i] = 0xFF;
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);

			byte[] ihdr = new byte[13];
			WriteBE(ihdr, 0, (uint)size);
			WriteBE(ihdr, 4, (uint)size);
			ihdr[8] = 8;  // bit depth
			ihdr[9] = 2;  // colour type: truecolour
			ihdr[10] = 0; // compression
			ihdr[11] = 0; // filter
			ihdr[12] = 0; // interlace

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data) {
			byte[] head = new byte[8];
			WriteBE(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc32(0xFFFFFFFFu, head, 4, 4);
			crc = Crc32(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			WriteBE(tail, 0, crc);
			s.Write(tail, 0, 4);
		}

		static void WriteBE(byte[] b, int at, uint v) {
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static uint[] crcTable;
		static uint Crc32(uint crc, byte[] data, int offset, int count) {
			if (crcTable == null) {
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++) {
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crcTable = t;
			}
			for (int i = offset; i < offset + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}
}
