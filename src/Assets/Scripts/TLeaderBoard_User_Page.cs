/*
 * Hosts the leaderboard scroller and supplies its data. Show builds the list only when it is
 * empty: a title marker first, then one placeholder per index below Total_CC. It then reloads the
 * scroller; otherwise it just refreshes the visible cells. The scroller calls GetNumberOfCells,
 * GetCellViewSize and GetCellView, which pick the prefab and height from the runtime type of each
 * entry. The static Select_Data holds the clicked entry and refreshes the visible cells whenever
 * it is set.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;

public class TLeaderBoard_User_Page : MonoBehaviour, IEnhancedScrollerDelegate {
    private RectTransform FRectTransform;

    [HideInInspector]
    public EnhancedScroller scroller;

    private TLeaderBoard_User_CellView FLeaderBoard_User_CellView_Prefab;
    private TLeaderBoard_Title_CellView FLeaderBoard_Title_CellView_Prefab;


    /// <summary>
    /// Index 0 holds the title marker and index n+1 holds the row for rank index n.
    /// </summary>
    private SmallList<object> FDatas = new SmallList<object>();
    public SmallList<object> Datas {
        get { return FDatas; }
    }
    private static TLeaderBoard_User_Page FInstance;
    private static object FSelect_Data = null;
    public static object Select_Data {
        get {
            return FSelect_Data;
        }
        set {
            FSelect_Data = value;
            // The page is looked up by object name the first time the value is set. If none is
            // found, only the value changes and no cells refresh.
            if (FInstance == null) {
                FInstance = THelper.Get_Component<TLeaderBoard_User_Page>("LeaderBoard_User_Page");
            }
            if (FInstance != null) {
                FInstance.scroller.RefreshActiveCellViews();
            }
        }
    }
    void Awake() {
        FRectTransform = this.gameObject.GetComponent<RectTransform>();
        scroller = THelper.GetChild_Component<EnhancedScroller>(this.gameObject, "Scroller");

        FLeaderBoard_User_CellView_Prefab = Resources.Load<TLeaderBoard_User_CellView>("Window/LeaderBoard_User_CellView");
        FLeaderBoard_Title_CellView_Prefab = Resources.Load<TLeaderBoard_Title_CellView>("Window/LeaderBoard_Title_CellView");
    }
    public void Reset() {
        FDatas.Clear();
    }
    // Use this for initialization
    void Start () {
        scroller.Delegate = this;
    }

    // Update is called once per frame
    void Update () {
	
	}
    public void Show() {
        // Reset must run first for a changed Total_CC to appear. For example, Total_CC 50 gives 51
        // entries.
        if (FDatas.Count == 0) {
            FDatas.Add(new TLeaderBoard_Title_CellView_Data());
            for (int n = 0; n < TLeaderBoard_Datas.Instance.Total_CC; n++) {
                FDatas.Add(TLeaderBoard_Datas.Instance.Get_By_Idx(n));
            }
            scroller.ReloadData();
        }
        else {
            scroller.RefreshActiveCellViews();
        }
        // Stretch to fill the parent, leaving 96 units free at the bottom.
        FRectTransform.anchorMax = new Vector2(1f, 1f);
        FRectTransform.anchorMin = new Vector2(0f, 0f);
        FRectTransform.offsetMax = new Vector2(0f, 0f);
        FRectTransform.offsetMin = new Vector2(0f, 96f);
        this.gameObject.SetActive(true);
    }
    public void Hide() {
        this.gameObject.SetActive(false);
    }
    public void RefreshActiveCellViews() {
        scroller.RefreshActiveCellViews();
    }
    public int GetNumberOfCells(EnhancedScroller scroller) {
        return FDatas.Count;
    }
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        if (FDatas[dataIndex] is TLeaderBoard_Data) {
            return TLeaderBoard_User_CellView.CellViewSize;
        }
        else if (FDatas[dataIndex] is TLeaderBoard_Title_CellView_Data) {
            return TLeaderBoard_Title_CellView.CellViewSize;
        }
        // Fallback height for any other entry type; GetCellView returns null for such entries.
        return 168f;
    }
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        if (FDatas[dataIndex] is TLeaderBoard_Data) {
            TLeaderBoard_Data _data = FDatas[dataIndex] as TLeaderBoard_Data;
            // The scroller may hand back a recycled view, so SetData rebinds it every time.
            TLeaderBoard_User_CellView cellView = scroller.GetCellView(FLeaderBoard_User_CellView_Prefab) as TLeaderBoard_User_CellView;
            cellView.SetData(_data);
            return cellView;
        }
        else if (FDatas[dataIndex] is TLeaderBoard_Title_CellView_Data) {
            TLeaderBoard_Title_CellView_Data _data = FDatas[dataIndex] as TLeaderBoard_Title_CellView_Data;
            TLeaderBoard_Title_CellView cellView = scroller.GetCellView(FLeaderBoard_Title_CellView_Prefab) as TLeaderBoard_Title_CellView;
            cellView.SetData(_data);
            return cellView;
        }
        return null;
    }
}
