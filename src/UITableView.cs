// A list of cells: Reload makes CellTotalOfTable() cells from cellPrefab under content (reusing those it has) and fills each through CellRefreshWithIndex.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITableView : MonoBehaviour
{
    public GameObject cellPrefab;
    public Transform content;
    public Func<int> CellTotalOfTable;
    public Action<UITableCell, int> CellRefreshWithIndex;

    private readonly List<UITableCell> _cells = new List<UITableCell>();

    /// <summary>
    /// Reload never destroys cells. Cells past the new total are hidden and kept for a later,
    /// larger reload. For example, after totals 5 then 3, cells 3 and 4 stay inactive and are
    /// reused when the total goes back to 5.
    /// </summary>
    public void Reload()
    {
        // With no count delegate the total is 0, so every existing cell is hidden.
        int total = CellTotalOfTable == null ? 0 : CellTotalOfTable();
        Transform parent = content != null ? content : transform;
        for (int i = 0; i < total; i++)
        {
            // i can only reach the count, never pass it, because cells are appended one at a time
            // in index order.
            if (i == _cells.Count)
            {
                GameObject go = Instantiate(cellPrefab);
                go.transform.SetParent(parent, false);
                UITableCell cell = go.GetComponent<UITableCell>();
                cell.Init();
                _cells.Add(cell);
            }
            _cells[i].gameObject.SetActive(true);
            if (CellRefreshWithIndex != null) CellRefreshWithIndex(_cells[i], i);
        }
        for (int i = total; i < _cells.Count; i++) _cells[i].gameObject.SetActive(false);
    }
}
