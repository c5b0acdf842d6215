using UnityEngine;
using UnityEngine.UI;

namespace Ixvovik{
public class UiUtil{
    public static float GetGridHeight( RectTransform g ){
        GridLayoutGroup gridLayoutGroup = g.GetComponent(typeof(GridLayoutGroup)) as GridLayoutGroup;
        float cellW = gridLayoutGroup.cellSize.x;
        float cellH = gridLayoutGroup.cellSize.y;
        float spaceW = gridLayoutGroup.spacing.x;
        float spaceH = gridLayoutGroup.spacing.y;
        float width = g.rect.width;

        // Column count is width / (cell + spacing), rounded down. Rows = ceil(children / columns).
        // For example, width 300 with 90+10 cells gives 3 columns, so 7 children make 3 rows of
        // (cellH + spaceH). childCount includes inactive children.
        float height = Mathf.CeilToInt( g.childCount / (float)Mathf.Max( 1, Mathf.FloorToInt( width / (cellW + spaceW) ) ) ) * (cellH + spaceH);
        return height;
    }

    public static float GetGridWidth( RectTransform g ){
        GridLayoutGroup gridLayoutGroup = g.GetComponent(typeof(GridLayoutGroup)) as GridLayoutGroup;
        float cellW = gridLayoutGroup.cellSize.x;
        float cellH = gridLayoutGroup.cellSize.y;
        float spaceW = gridLayoutGroup.spacing.x;
        float spaceH = gridLayoutGroup.spacing.y;
        float height = g.rect.height;
    
        // The same rule with axes swapped: rows per column come from height, and columns are
        // rounded up.
        float width = Mathf.CeilToInt( g.childCount / (float)Mathf.Max( 1, Mathf.FloorToInt( height / (cellH + spaceH) ) ) ) * (cellW + spaceW);
        return width;
    }
}


}
