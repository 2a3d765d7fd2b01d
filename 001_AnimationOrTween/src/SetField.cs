/*
 * Builds the 3D formation field on a grid of FormationData.nx × FormationData.nz cells, placing
 * slot markers with number labels, unit models and per-slot 3D icons. CellOf15Pos maps a cell
 * index (cellof15) to a grid position, and FieldPattern maps each cell to a 1-based slot id, with
 * 0 or less meaning the cell has no slot. Objects are kept in 8-element arrays indexed by slot id
 * minus one, so each slot holds at most one marker, label, model and icon. The setters destroy the
 * previous object in a slot before making a new one. Unit models load through the UnitModelList
 * coroutine, and while it runs isLoading is raised and uiCamera is disabled.
 */
using UnityEngine;
using System.Collections;

public class SetField : MonoBehaviour
{
   
    public GameObject   BoxOnPrefab;
    public GameObject   BoxOffPrefab;
    public GameObject   CellNoLabel;
    public GameObject	FieldCenter;
	public GameObject	GUI3DRoot;
	public GameObject	GUI3DEraseIcon;
	public GameObject	GUI3DUpIcon;
	public GameObject	GUI3DDownIcon;
    public float        grid_wx = 1;
    public float        grid_wz = 1;
    public Camera       mainCamera;
    public UICamera     uiCamera;
    public GameObject   AvatarUnitObj;        // unit 
    public FormationData   myFormationData;
    public bool         isLoading;

    /// <summary>
    /// Id of the unit whose model currently sits in each slot. -1 means none; Start and
    /// ClearAllCellUnit set it so the next load rebuilds the model.
    /// </summary>
    int[]           modelNo = new int[8];       
    GameObject[]    model   = new GameObject[8];       // 生成したオブジェクトを保持する.
    GameObject[]    cell    = new GameObject[8];
    GameObject[]    cellNo  = new GameObject[8];
    GameObject[]    GUIsprite  = new GameObject[8];

    public float    unitScale   = 0.8f; 

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < 8; i++)
        {
            modelNo[i] = -1;
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// CelllOf15 から ワールド座標を返す
    /// 
    /// </summary>
    Vector2 CellOf15Pos( int cellof15 )
    {
        // Column is cell % nx and row is cell / nx. Cells are centred by the half-size offset, and
        // rows grow toward negative z. With the default 1×1 grid, cell nx+1 (second row, second
        // column) maps to (1.5, -1.5), and the returned y is used as local z.
        Vector2 v = new Vector2(0.0f, 0.0f);


        float sx = (grid_wx / 2.0f);
        float sz = -(grid_wz / 2.0f);

        v.x = (sx) + ((cellof15 % FormationData.nx) * grid_wx);
        v.y = (sz) - ((cellof15 / FormationData.nx) * grid_wz);

        return v;

    }

    //-----------------------------------------------------------------
    // 指定されたフォメーションのマスを置く
    //-----------------------------------------------------------------
    public void SetFormationCell(int formId)
    {
        // Uses the given formation, whereas the unit, icon and selection methods below always read
        // formation 0.
        for (int cellof15 = 0; cellof15 < FormationData.nx * FormationData.nz; cellof15++)
        {
            SetOneCellObject(formId, cellof15);
        }
    }

    public void SetOneCellObject(int formId, int cellof15)
    {
        // Slot id for this cell, 1-based; cells with no slot are skipped.
        int i  = myFormationData.FieldPattern[formId, cellof15];
        
        if (i > 0)
        {
            i--;

            Vector2 p = CellOf15Pos(cellof15);            
            
            // やり直しの場合のみ、前の情報を消す
            if (cell[i] != null) Destroy(cell[i]);
            if (cellNo[i]  != null) Destroy(cellNo[i]);
            cell[i] = Instantiate(BoxOnPrefab) as GameObject;

            cell[i].transform.parent = this.transform;
            cell[i].transform.localPosition = new Vector3(p.x, -0.01f, p.y);    // y座標=-0.01はグランドテクスチャより手前に描画するための暫定対処
            cell[i].transform.localRotation = Quaternion.identity;

            cellNo[i]  = Instantiate(CellNoLabel) as GameObject;
            cellNo[i].transform.parent = this.transform;              // Unity4.5
            cellNo[i].transform.localPosition = new Vector3(p.x, 0, p.y);
            cellNo[i].transform.localRotation = Quaternion.identity;

            // The label shows the 1-based slot id.
            cellNo[i].GetComponentsInChildren<UILabel>()[0].text = (i+1).ToString();


//カメラの方を向く
            cellNo[i].GetComponent<CameraFacingBillboard>().m_Camera = mainCamera;

            // Turns the label to face the same way as the camera, so its front is toward the
            // viewer from the start.
            cellNo[i].transform.LookAt(cellNo[i].transform.position + mainCamera.transform.rotation * Vector3.back,
                                         mainCamera.transform.rotation * Vector3.up);


        }
    }

    //-----------------------------------------------------------------
    // フィールドに配置されているユニットのモデルを削除する
    //-----------------------------------------------------------------
    public void ClearAllCellUnit()
    {
        for (int i = 0; i < 8; i++)
        {
            if (model[i] != null) Destroy(model[i]);
            modelNo[i] = -1;
        }
    }

    //-----------------------------------------------------------------
    // フィールドに配置デッキに対応したユニットを描画する
    // 本来は作りこみ派が直す必要があるが.
    //-----------------------------------------------------------------
    public IEnumerator SetAllCellUnit(Deck dec)      // forがOneで使われると破たんするので隠しておこう。
    {
        // Each cell waits for the previous one, so models load one at a time in cell order.
        for (int i = 0; i < FormationData.nx * FormationData.nz; i++)
        {
            yield return StartCoroutine(SetOneCellUnit(dec,i));
        }
    }
    //-----------------------------------------------------------------
    // フィールドに置軒セルユニットを描画する
    //-----------------------------------------------------------------
    public IEnumerator SetOneCellUnit(Deck dec, int cellof15) {

        int i = myFormationData.FieldPattern[0, cellof15];
        Debug.Log( string.Format("SetOneCellUNit Start! dec.atk = {0}, {1}", dec.atk, cellof15) );

        // Stays raised for the whole call, and UI camera input is off until the load finishes.
        isLoading = true;
        uiCamera.enabled = false;

        if (i > 0)
        {
            i--;

            Vector2 p = CellOf15Pos(cellof15);
            
            // 生成済のモデルと違ったら破棄
            if (modelNo[i] != dec.UnitID[i] && model[i]!=null)
            {
                // A model for a different unit is destroyed. If the deck slot is now negative, the
                // slot ends up empty and modelNo takes the negative id.
                Destroy(model[i]);
            } 

            if (0 <= dec.UnitID[i])
            {
                // モデルを作成
                if (modelNo[i] != dec.UnitID[i] )
                {
                    // Unit_チェックを追記
                    if (dec.UnitID[i] == 999)
                    {
                        Debug.LogWarning("デッキデータにアバターは含まれないのでここには来ないはず.");
                        yield break;
                    }
                    else
                    {
                        UnitModelList uml = this.GetComponent<UnitModelList>();                        
                        // Waits for UnitModelList to finish, then takes the created object from
                        // its goUnit field.
                        yield return StartCoroutine(uml.Instantiate(dec.UnitID[i], true));
                        Debug.Log(("SetOneCellUnit created model: " + uml.goUnit));

                        // アニメーション指定
                        model[i] = uml.goUnit;
                        model[i].transform.animation.Play("idle");
                    }
                    model[i].transform.parent = this.transform;
                    model[i].transform.localScale = new Vector3(unitScale, unitScale, unitScale);
                }

                // Also runs for reused models, so a model already matching the deck is only
                // repositioned.
                model[i].transform.localPosition = new Vector3(p.x, 0.0f, p.y);
                model[i].transform.rotation = model[i].transform.parent.rotation;             	// 原点を中心にする
                // Turns the model 180 degrees about y relative to the field.
                Quaternion q = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
                q.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                model[i].transform.localRotation = q;                                          
                model[i].SetActiveRecursively(true);
            }

            // Recorded even for an empty deck slot, so a later call with the same id skips
            // creation.
            modelNo[i] = dec.UnitID[i];
        }

        isLoading = false;
        uiCamera.enabled = true;
    }

	/// <summary>
	/// cellIdA and cellIdB are 0-based slot indexes. Models and ids swap, and each model moves to
	/// the cell of its new slot in formation 0, looked up by the 1-based id that FieldPattern
	/// holds.
	/// </summary>
	public void SwapCellUnit( int cellIdA, int cellIdB )
	{
		GameObject go = model[cellIdA];
		int modelno = modelNo[cellIdA];
		
		model[cellIdA] = model[cellIdB];
		modelNo[cellIdA] = modelNo[cellIdB];
		model[cellIdB] = go;
		modelNo[cellIdB] = modelno;

		if( null != model[cellIdA] ) {
			int cellof15 = CellIdToCellOf15( cellIdA + 1, 0 );
			Vector2 p = CellOf15Pos(cellof15);
			model[cellIdA].transform.localPosition = new Vector3(p.x, 0.0f, p.y);
		}
		if( null != model[cellIdB] ) {
			int cellof15 = CellIdToCellOf15( cellIdB + 1, 0 );
			Vector2 p = CellOf15Pos(cellof15);
			model[cellIdB].transform.localPosition = new Vector3(p.x, 0.0f, p.y);
		}
	}

	/// <summary>
	/// Type 0 places an erase icon on each occupied slot; type 1 and other values only clear the
	/// old icons.
	/// </summary>
	public void SetUnitGUIAll(Deck dec, int type)
	{
		for (int i = 0; i < FormationData.nx * FormationData.nz; i++)
		{
			SetOneUnitGUI( dec, i, type );
		}
	}
	
	public void SetOneUnitGUI(Deck dec, int cellof15, int type)
	{
		int i = myFormationData.FieldPattern[0, cellof15];
		
		if (i > 0)
		{
			i--;

			Vector2 p = CellOf15Pos(cellof15);
			
			// 生成済のモデルと違ったら破棄
			if (GUIsprite[i] != null) Destroy(GUIsprite[i]);
			
			// Only occupied slots get a new icon; the old icon was already destroyed either way.
			if (0 <= dec.UnitID[i])
			{
				switch( type )
				{
                    case 1:
				        break;
                    case 0:
                            GUIsprite[i] = Instantiate(GUI3DEraseIcon) as GameObject;
                            // Offset 0.2 right and 0.1 back from the cell centre in FieldCenter's
                            // space. Position and rotation are set while the icon has no parent,
                            // and assigning the parent keeps these world values.
                            GUIsprite[i].transform.position = FieldCenter.transform.TransformPoint(new Vector3(p.x + 0.2f, 0.0f, p.y - 0.1f));
                            GUIsprite[i].transform.localRotation = Quaternion.identity;
                            GUIsprite[i].transform.parent = GUI3DRoot.transform;
                            GUIsprite[i].GetComponent<CameraFacingBillboard>().m_Camera = mainCamera;
                            // The icon reports this 1-based slot id when clicked.
                            GUIsprite[i].GetComponent<Unit3dIcon>().id = i + 1;
					break;
                    }
            }
        }
    }

    //-----------------------------------------------------------------
    // フィールドに配置されているユニットのGUIを削除する
    //-----------------------------------------------------------------
    public void ClearUnitGUIAll(Deck dec)
    {
        for (int i = 0; i < FormationData.nx * FormationData.nz; i++)
        {
            ClearOneUnitGUI(dec, i);
        }
    }

    public void ClearOneUnitGUI(Deck dec, int cellof15)
    {
        // Negative cell indexes, such as the -1 from CellIdToCellOf15, are ignored.
        if( cellof15 < 0 ) return;

        int i  = myFormationData.FieldPattern[0, cellof15];

        if (i > 0)
        {
            i--;

            if (GUIsprite[i] != null) Destroy(GUIsprite[i]);
        }
    }

	public void SetSelectCell(Deck dec, int cellof15, bool isselect)
	{
        // Out-of-range cells and cells without a slot are ignored. Otherwise the slot's marker
        // tints green when selected and back to white when not, over 0.1 s.
        if ((0 <= cellof15) && (cellof15 < FormationData.nx * FormationData.nz))
        {
	        int i  = myFormationData.FieldPattern[0, cellof15];
	        if (i > 0) {
                if (isselect == true)
                {
		            TweenColor.Begin( cell[i-1], 0.1f, new Color(65/255.0f, 251/255.0f, 0, 255) );
                }
                else
                {
		            TweenColor.Begin( cell[i-1], 0.1f, Color.white );
                }
            }
        }
	}
	
	/// <summary>
	/// Linear search for the first cell holding this slot id, returning -1 when none does.
	/// </summary>
	public int CellIdToCellOf15(int cellId, int formId = 0) {
		for (int i = 0; i < FormationData.nx * FormationData.nz; i++)
		{
			if (myFormationData.FieldPattern[formId, i] == cellId) return i;
		}
		return -1;
	}
	
	public int CellOf15ToCellId(int cellOf15, int formId)
	{
	    // Returns 0 or less for cells with no slot.
	    return myFormationData.FieldPattern[formId, cellOf15];
	}

}
