/*
 * Feeds an EnhancedScroller a list whose first entry is the title row and whose later entries each
 * hold four consecutive level indexes. For each entry it picks the prefab and the height by the
 * data's type. Show builds that list only when it is empty, so the list lasts across Show calls
 * until Reset clears it. The static Select_Data is shared with the cell views; setting it finds
 * this page by name if needed and redraws the visible cells.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class TLevels_Page : MonoBehaviour, IEnhancedScrollerDelegate
{
    private RectTransform FRectTransform = null;

	[HideInInspector]
	public EnhancedScroller scroller = null;

    /// <summary>
    /// Holds mixed row data, TLevel_Title_CellView_Data and TLevel_Datas_CellView_Data, so the size
    /// and view lookups test each entry's type.
    /// </summary>
    private EnhancedUI.SmallList<System.Object> FDatas = new EnhancedUI.SmallList<System.Object>();

    private TLevel_Title_CellView FLevel_Title_CellView_Prefab = null;
    private TLevel_Datas_CellView FLevel_Datas_CellView_Prefab = null;


    private static TLevels_Page FInstance = null;


    private static System.Object FSelect_Data = null;
    public static System.Object Select_Data
    {
        get { return FSelect_Data; }
        set
        {
            FSelect_Data = value;
            // Found lazily by object name; if no page is found, only the stored value changes and
            // nothing is redrawn.
            if (FInstance == null)
            {
                FInstance = THelper.Get_Component<TLevels_Page>("Levels_Page");
            }
            if (FInstance != null)
            {
                FInstance.scroller.RefreshActiveCellViews();
            }
        }
    }



    // Use this for initialization
    void Awake () 
    {
        FRectTransform = gameObject.GetComponent<RectTransform>();
        scroller = THelper.GetChild_Component<EnhancedScroller>(gameObject, "Scroller", true);
        FLevel_Title_CellView_Prefab = Resources.Load<TLevel_Title_CellView>("Window/Level_Title_CellView");
        FLevel_Datas_CellView_Prefab = Resources.Load<TLevel_Datas_CellView>("Window/Level_Datas_CellView");
    }

    public void Reset()
    {
        FDatas.Clear();
    }

	// Use this for initialization
	void Start ()
    {
        // The scroller asks this page for counts, sizes and views only once this delegate is
        // assigned.
        scroller.Delegate = this;
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    public void Show()
    {
        if (FDatas.Count == 0)
        {
            FDatas.Add(new TLevel_Title_CellView_Data());

            // Rows step by four: with Total_CC 10 the rows start at 0, 4 and 8, giving four
            // entries counting the title, and the last row's indexes run from 8 to 11.
            for (int idx = 0; idx < TLevel_Datas.Instance.Total_CC; idx += 4)
            {
                FDatas.Add(new TLevel_Datas_CellView_Data()
                {
                    Idx0 = idx,
                    Idx1 = idx + 1,
                    Idx2 = idx + 2,
                    Idx3 = idx + 3,
                });
            }
            // ReloadData rebuilds the cells after the list has changed; the else branch only
            // redraws the existing ones.
            scroller.ReloadData();
        }
        else
        {
            scroller.RefreshActiveCellViews();
        }
        FRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
        FRectTransform.anchorMin = new Vector2(0.0f, 0.0f);
        FRectTransform.offsetMax = new Vector2(0.0f, 0.0f);
        // Stretches the page to fill its parent but leaves 80 units free at the bottom.
        FRectTransform.offsetMin = new Vector2(0.0f, 80.0f);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void RefreshActiveCellViews()
    {
        scroller.RefreshActiveCellViews();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return FDatas.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        if (FDatas[dataIndex] is TLevel_Title_CellView_Data)
        {
            return TLevel_Title_CellView.CellViewSize;
        }
        else if (FDatas[dataIndex] is TLevel_Datas_CellView_Data)
        {
            return TLevel_Datas_CellView.CellViewSize;
        }
        // Height used for any other data type.
        return 168;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        if (FDatas[dataIndex] is TLevel_Title_CellView_Data)
        {
            TLevel_Title_CellView_Data data = FDatas[dataIndex] as TLevel_Title_CellView_Data;
            // The scroller may hand back a recycled view of this prefab, so SetData must overwrite
            // everything the previous row set.
            TLevel_Title_CellView cellView = scroller.GetCellView(FLevel_Title_CellView_Prefab) as TLevel_Title_CellView;
            cellView.SetData(data);

            return cellView;
        }
        else if (FDatas[dataIndex] is TLevel_Datas_CellView_Data)
        {
            TLevel_Datas_CellView_Data data = FDatas[dataIndex] as TLevel_Datas_CellView_Data;
            TLevel_Datas_CellView cellView = scroller.GetCellView(FLevel_Datas_CellView_Prefab) as TLevel_Datas_CellView;
            cellView.SetData(data);

            return cellView;
        }
        return null;
    }
    
    public EnhancedUI.SmallList<System.Object> Datas
    {
        get { return FDatas; }
    }
}
