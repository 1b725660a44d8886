// Stand-in for the EnhancedScroller asset-store plug-in (EnhancedUI): every data index gets a cell view,
// built through the delegate under the scroller in order; cells are recycled by cellIdentifier.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EnhancedUI {
    public class SmallList<T> {
        public T[] data = new T[0];
        public int Count;

        public T this[int i] { get { return data[i]; } set { data[i] = value; } }

        public void Add(T item) {
            if (Count == data.Length) Array.Resize(ref data, Math.Max(4, Count * 2));
            data[Count++] = item;
        }
        public void Clear() {
            Array.Clear(data, 0, Count);
            Count = 0;
        }
    }
}

namespace EnhancedUI.EnhancedScroller {
    public interface IEnhancedScrollerDelegate {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour {
        public string cellIdentifier;
        public virtual void RefreshCellView() {
        }
    }

    public class EnhancedScroller : MonoBehaviour {
        private IEnhancedScrollerDelegate FDelegate;
        private bool FReload;
        private readonly List<EnhancedScrollerCellView> FActive = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> FRecycled = new List<EnhancedScrollerCellView>();
        private readonly Dictionary<EnhancedScrollerCellView, string> FPrefab_Ids = new Dictionary<EnhancedScrollerCellView, string>();

        // Setting it reloads on the scroller's next Update.
        public IEnhancedScrollerDelegate Delegate {
            get { return FDelegate; }
            set {
                FDelegate = value;
                FReload = true;
            }
        }

        void Update() {
            if (FReload && FDelegate != null) ReloadData();
        }

        // Without a delegate yet, the reload waits for one.
        public void ReloadData(float scrollPositionFactor = 0) {
            FReload = FDelegate == null;
            if (FReload) return;
            foreach (EnhancedScrollerCellView vo in FActive) {
                if (!vo) continue;
                vo.gameObject.SetActive(false);
                FRecycled.Add(vo);
            }
            FActive.Clear();
            int voCount = FDelegate.GetNumberOfCells(this);
            // Every data index gets a cell view at once, the size returned by GetCellViewSize is
            // discarded and scrollPositionFactor is ignored, unlike EnhancedScroller, which builds
            // only the cells in view and lays them out by those sizes.
            for (int i = 0; i < voCount; i++) {
                FDelegate.GetCellViewSize(this, i);
                EnhancedScrollerCellView vo = FDelegate.GetCellView(this, i, i);
                if (vo == null) continue;
                vo.transform.SetAsLastSibling();
                FActive.Add(vo);
            }
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab) {
            FPrefab_Ids.TryGetValue(cellPrefab, out string voId);
            EnhancedScrollerCellView vo = FRecycled.FirstOrDefault(c => c && voId != null && c.cellIdentifier == voId);
            if (vo != null) {
                FRecycled.Remove(vo);
            } else {
                vo = Instantiate(cellPrefab);
                vo.transform.SetParent(transform);
                FPrefab_Ids[cellPrefab] = vo.cellIdentifier;
            }
            vo.gameObject.SetActive(true);
            return vo;
        }

        public void RefreshActiveCellViews() {
            foreach (EnhancedScrollerCellView vo in FActive.ToArray()) {
                if (vo && vo.gameObject.activeSelf) vo.RefreshCellView();
            }
        }
    }
}
