/*
 * Singleton holding the board's floors of numbered cells and answering lookups on them: the floor
 * or Cell holding a number, the end cell, and the cell nearest a position. On Start it notifies
 * CoreManager and, 0.1 s later, scatters two to four chests per floor from CoreManager's chest
 * pool. Two editor context-menu commands rebuild each cell's sprite and number label. Instance is
 * set in Awake and cleared in OnDisable, so it is null while this object is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class Environment : MonoBehaviour {

	static Environment _refrence = null;

	public GameObject CellSprite;
	public GameObject GraphicNumberPrefab;

	public float HeaightOfCells = 1.674999f;
	public float WidthOfCells = 1;


	/// <summary>
	/// Editor command over every CellBase below this object: resets its scale and destroys its old
	/// graphic and number objects. It then adds the cell sprite on even-numbered cells only and a
	/// new TextMesh number label, drawn black on odd cells.
	/// </summary>
	[ContextMenu("Fix Cell")]
	public void FixCells(){
		Transform[] oldTransform = GetComponentsInChildren<Transform> ();

		GameObject[] allObjects = new GameObject[oldTransform.Length];

		for (int i = 0; i < allObjects.Length; i++) {
			allObjects [i] = oldTransform [i].gameObject;
		}

		List<GameObject> allParents = new List<GameObject> ();

		for (int i = 0; i < allObjects.Length; i++) {
			if(allObjects[i].transform.parent == transform)
			allParents.Add (allObjects [i]);
		}

		for (int i = 0; i < allParents.Count; i++) {
			
			CellBase[] cellObjects;

			cellObjects = GetComponentsInChildren<CellBase>();

			for(int u = 0; u < cellObjects.Length; u++)
			{
				cellObjects[u].transform.localScale = new Vector3(1,1,1);

				DestroyImmediate(cellObjects[u].GraphicObject);
				DestroyImmediate(cellObjects[u].GraphicNumber);

				if(cellObjects[u].Number % 2 == 0)
				{
					cellObjects[u].GraphicObject = Instantiate(CellSprite);
					cellObjects[u].GraphicObject.transform.parent = cellObjects[u].transform;
					cellObjects[u].GraphicObject.transform.localPosition = Vector3.zero;
					// The sprite keeps x at 1 and takes HeaightOfCells on y and WidthOfCells on z.
					cellObjects[u].GraphicObject.transform.localScale = new Vector3(1, HeaightOfCells, WidthOfCells);
				}
				cellObjects[u].GraphicNumber = Instantiate(GraphicNumberPrefab);
				cellObjects[u].GraphicNumber.transform.parent = cellObjects[u].transform;
				cellObjects[u].GraphicNumber.transform.localPosition = Vector3.zero;
				cellObjects[u].GraphicNumber.transform.localScale = new Vector3(1,1,1);

				cellObjects[u].GraphicNumber.GetComponentInChildren<TextMesh>().text = cellObjects[u].Number.ToString();
				
				if(cellObjects[u].Number % 2 != 0)
				{
					cellObjects[u].GraphicNumber.GetComponentInChildren<TextMesh>().color = Color.black;
				}
			}
			
		}
	}
	public CellNumber PrefabCellNumber;
	public float distanceNumbers;
	public GameObject NumbersPrefabFont;
	public CellNumber.NumberClass NumbersFont;
	/// <summary>
	/// Same rebuild as FixCells, but the label is a CellNumber built from NumbersFont,
	/// NumbersPrefabFont and distanceNumbers. Any existing CellNumber is destroyed first, so
	/// rerunning does not leave a second label.
	/// </summary>
	[ContextMenu("Fix Cell2")]
	public void FixCells2(){
		Transform[] oldTransform = GetComponentsInChildren<Transform> ();

		GameObject[] allObjects = new GameObject[oldTransform.Length];

		for (int i = 0; i < allObjects.Length; i++) {
			allObjects [i] = oldTransform [i].gameObject;
		}

		List<GameObject> allParents = new List<GameObject> ();

		for (int i = 0; i < allObjects.Length; i++) {
			if(allObjects[i].transform.parent == transform)
				allParents.Add (allObjects [i]);
		}

		for (int i = 0; i < allParents.Count; i++) {
			
			CellBase[] cellObjects;

			cellObjects = GetComponentsInChildren<CellBase>();

			for(int u = 0; u < cellObjects.Length; u++)
			{
				cellObjects[u].transform.localScale = new Vector3(1,1,1);

				DestroyImmediate(cellObjects[u].GraphicObject);
				DestroyImmediate(cellObjects[u].GraphicNumber);
				if(cellObjects[u].CellNumber != null)
				{
					DestroyImmediate(cellObjects[u].CellNumber.gameObject);
				}
				if(cellObjects[u].Number % 2 == 0)
				{
					cellObjects[u].GraphicObject = Instantiate(CellSprite);
					cellObjects[u].GraphicObject.transform.parent = cellObjects[u].transform;
					cellObjects[u].GraphicObject.transform.localPosition = Vector3.zero;
					cellObjects[u].GraphicObject.transform.localScale = new Vector3(1, HeaightOfCells, WidthOfCells);
				}
				cellObjects[u].CellNumber = Instantiate(PrefabCellNumber);
				cellObjects[u].CellNumber.transform.parent = cellObjects[u].transform;
				cellObjects[u].CellNumber.transform.localPosition = Vector3.zero;
				// The label sits 0.3 units above the cell's origin.
				cellObjects[u].CellNumber.transform.localPosition = new Vector3(0,0.3f,0);
				cellObjects[u].CellNumber.transform.localScale = new Vector3(1,1,1);

				cellObjects[u].CellNumber.Init(NumbersFont,cellObjects[u].Number.ToString(),NumbersPrefabFont,distanceNumbers);
				
			}
			
		}
	}
	public Environment.Floor[] Floors;

	public static Environment Instance{
		get{
			return _refrence;
		}
	}

	void Awake(){
		_refrence = this;
	}

	void OnDisable(){
		_refrence = null;
	}

	// Use this for initialization
	void Start () {
		// CoreManager is told first. Invoke finds the chest setup by its method name string, so
		// renaming MakeChestOnCells silently drops the chests.
		CoreManager.Instance.OnEnvironmentLoaded ();
		Invoke ("MakeChestOnCells", 0.1f);
	}

	/// <summary>
	/// Scans floors in order and returns the index of the first floor whose Cells contain the
	/// number, or -1 if none do.
	/// </summary>
	public int GetFloorNumber(int cellNumber){
		for (int floor = 0; floor < Floors.Length; floor++) {
			for (int j = 0; j < Floors [floor].Cells.Length; j++) {
				if (cellNumber == Floors [floor].Cells [j].Number)
					return floor;
			}
		}
		return -1;

	}

	/// <summary>
	/// Same scan as GetFloorNumber, but returns the Cell itself, or null when no floor has it.
	/// </summary>
	public Cell GetCell(int cellNumber){
		for (int floor = 0; floor < Floors.Length; floor++) {
			for (int j = 0; j < Floors [floor].Cells.Length; j++) {
				if (cellNumber == Floors [floor].Cells [j].Number)
					return Floors [floor].Cells [j];
			}
		}
		return null;
	}

	public int GetEndCellNumber(){
		// Takes the Number of the last element of the last floor's Cells array; an empty Floors or
		// Cells array throws here.
		return Floors [Floors.Length - 1].Cells [Floors [Floors.Length - 1].Cells.Length - 1].Number;
	}

	public void MakeChestOnCells(){
		for (int floor = 0; floor < Floors.Length; floor++) {
			// The integer Random.Range excludes its upper bound, so each floor gets 2, 3 or 4
			// chests.
			int numbers = UnityEngine.Random.Range (2, 5);

			int cell1 = UnityEngine.Random.Range (0, Floors [floor].Cells.Length);
			// These loops redraw until they find an index that is unused, not cell number 1 and
			// not IsEnd. Each floor therefore needs at least as many such cells as chests drawn,
			// up to four.
			while (Floors[floor].Cells[cell1].Number == 1 || Floors[floor].Cells[cell1].IsEnd) {
				cell1 = UnityEngine.Random.Range (0, Floors [floor].Cells.Length);
			}
			int cell2 = UnityEngine.Random.Range (0, Floors [floor].Cells.Length);
			while (cell2 == cell1 || Floors [floor].Cells [cell2].Number == 1 || Floors [floor].Cells [cell2].IsEnd) {
				cell2 = UnityEngine.Random.Range (0, Floors [floor].Cells.Length);
			}
			// -1 marks an unused slot; it never equals a loop index j below.
			int cell3 = -1;
			int cell4 = -1;
			if (numbers > 2) {
				cell3 = UnityEngine.Random.Range (0, Floors [floor].Cells.Length);
				while (cell3 == cell2 || cell3 == cell1|| cell3 == cell2 || Floors [floor].Cells [cell3].Number == 1 ||
					Floors[floor].Cells[cell3].IsEnd) {
					cell3 = UnityEngine.Random.Range (0, Floors [floor].Cells.Length);
				}
			}
			if (numbers > 3) {
				cell4 = UnityEngine.Random.Range (0, Floors [floor].Cells.Length);
				while (cell4 == cell2|| cell4 == cell1|| cell4 == cell3|| cell4 == cell2 || Floors [floor].Cells [cell4].Number == 1 ||
					Floors[floor].Cells[cell4].IsEnd) {
					cell4 = UnityEngine.Random.Range (0, Floors [floor].Cells.Length);
				}
			}

			for (int j = 0; j < Floors [floor].Cells.Length; j++) {
				if (j == cell1 || j == cell2 || j == cell3 || j == cell4) {
					
					// Each chosen cell takes a chest from the pool and an item from ItemDB. The
					// chest is placed at the cell plus OffsetOfMakeChest and activated only when
					// both exist.
					Floors [floor].Cells [j].Chest = CoreManager.Instance.MyChestPool.GetFreeItem ();
					ItemDB.ItemClass item = ItemDB.Instance.GetItem ();
					if (Floors [floor].Cells [j].Chest != null && item != null) {
						Floors [floor].Cells [j].Chest.Initialize (item, Floors [floor].Cells[j].MyTransform.position + OffsetOfMakeChest);
						Floors [floor].Cells [j].Chest.Activate ();
					}

				}
			}
		}
	}

	public CellBase.OffsetClass DefaultOffset;
	public Vector3 OffsetOfMakeChest;

	/// <summary>
	/// Serialized data for one floor: its cells, plus the UpPos and DownPos transforms that Dog
	/// uses as exit and entry points between floors.
	/// </summary>
	[System.Serializable]
	public class Floor{
		public string FloorName = "Floor";
		public Cell[] Cells;
		public Transform UpPos;
		public Transform DownPos;

		/// <summary>
		/// Returns the array index, not the cell Number, of the cell nearest pos. A later cell
		/// replaces the current best only when strictly closer, so ties keep the earlier one, and
		/// an empty Cells throws.
		/// </summary>
		public int FindCellWithPos(Vector3 pos){
			Cell minCell = Cells [0];
			int cellNumber = 0;
			for (int i = 0; i < Cells.Length; i++) {
				Debug.Log (pos.x + ":" + Cells[i].MyTransform.position.x);
				Debug.Log(minCell.name + " " + Vector3.Distance(pos, minCell.MyTransform.position) + "> "+ Cells[i].name+ " " + Vector3.Distance(pos,Cells[i].MyTransform.position));
				if (Vector3.Distance (pos, minCell.MyTransform.position) > Vector3.Distance (pos, Cells [i].MyTransform.position)) {
					Debug.Log (Cells [i].name);
					minCell = Cells [i];
					cellNumber = i;
				}
			}
			return cellNumber;
		}

		public Direction GetDirection(){
			if (UpPos.position.x > DownPos.position.x) {
				return Direction.right;
			} else {
				return Direction.left;
			}
		}
	}

	/// <summary>
	/// Scans every floor for the nearest cell, reports that cell's floor index through the
	/// callback, then returns the cell. The callback is always invoked, so callers must pass one;
	/// ties keep the earliest cell found.
	/// </summary>
	public CellBase FindCellWithPos(Vector3 pos, Action<int> floor){
		CellBase minCell = Floors [0].Cells [0];
		int floorNumber = 0;
		for (int i = 0; i < Floors.Length; i++) {
			for(int j = 0; j < Floors[i].Cells.Length; j++){
				if (Vector3.Distance (minCell.MyTransform.position, pos) > Vector3.Distance (Floors [i].Cells[j].MyTransform.position, pos)) {
					minCell = Floors [i].Cells [j];
					floorNumber = i;
				}
			}
		}
		floor (floorNumber);
		return minCell;
	}

	public enum Direction{ right, left }
}
