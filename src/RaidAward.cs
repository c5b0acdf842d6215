/*
 * Holds public references to three UI Text components and one GameObject, with no logic of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidAward : WidgetBase {

    public Text title;
    public Text gold;
    public Text exp;
    public GameObject awards;

}
