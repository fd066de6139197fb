// Click and drag callbacks from the mini games' cards to their GameManager (found as "@GM").

// G04Shape -> G04GameManager.OnClickShape: the slot index of the tapped card.
public delegate void OnClickDelegate(int shapeNum);

// G03Card -> G03GameManager.OnClickShape: the tapped card, or null when its selection was undone.
public delegate void G03OnClickDelegate(G03Card card);

// G09Card -> G09GameManager.OnClickShape: the tapped card, or null when it was unticked.
public delegate void G09OnClickDelegate(G09Card card);

// G12Card -> G12GameManager: press, drag over and release on a cell of the path grid.
public delegate void MouseDownDelegate(G12Card card);
public delegate void MouseEnterDelegate(G12Card card);
public delegate void MouseUpDelegate(G12Card card);
