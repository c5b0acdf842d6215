/*
 * Shows wind-scale marks for one sign of the stage's wind. OnEnable hides the whole panel when
 * there is no wind, and shows the value only when the wind sign matches isNegative. Each frame,
 * Update finds the distance band in config and labels the marks. It then interpolates the wind per
 * tick and turns wind values into panel x positions, shifting the aim mark by the wind when the
 * sign matches.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class WindMarkCtrl : MonoBehaviour
{
    /// <summary>
    /// 伤害标记
    /// </summary>
    [SerializeField]
    RectTransform[] mMark;
    [SerializeField]
    Text[] mMarkValue;
    [SerializeField]
    bool isNegative;
    [SerializeField,Tooltip("受风力影响新的瞄准点")]
    RectTransform mAimMark;

    RectTransform mMarkPanel;
    Text mWindValue;
    GameObject mWindPanle;

    /// <summary>
    /// Each row holds a distance threshold (column INDEX_SCALE) and the wind per tick from that
    /// distance on (column INDEX_WIND).
    /// </summary>
    float[,] config = new float[,]
    {
        {0f, 200 },{3f, 100 },{5f, 80 },{8f,40 },{16f, 20 }
    };
    const int INDEX_SCALE = 0;
    const int INDEX_WIND = 1;
    // 瞄准点初始位置
    Vector2 mAimMarkPosOrignal = Vector2.zero;
    void Awake ()
    {
        this.mMarkPanel = transform.Find("Marks").GetComponent<RectTransform>();
        this.mWindPanle = transform.Find("WindValue").gameObject;
        this.mWindValue = this.mWindPanle.transform.Find("TextValue").GetComponent<Text>();
        mAimMarkPosOrignal = mAimMark.anchoredPosition;
    }
	
    void OnEnable ()
    {
        var wind = SectionManager.Instance.stageLevel.wind_direction;
        this.mWindValue.text = wind + string.Empty;
        this.mWindPanle.SetActive((isNegative && wind < 0) || (!isNegative && wind > 0));
        this.gameObject.SetActive(wind != 0);
    }

	// Update is called once per frame
	void Update ()
    {
        var currentDistance = PVEUIManager.Instance.control._CurrentBl;
        int indexFrom=0;
        int indexTo=0;
        // This is the last row index, 4. A distance of 4 stops at row 2, giving rows 1 to 2. A
        // distance of 16 or more reaches the last row and uses row 4 for both ends.
        int cfgHeight = config.GetUpperBound(0);
        for(int i=0; i <=cfgHeight ; i++)
        {
            if(currentDistance < config[i, INDEX_SCALE])
            {
                indexFrom = i - 1;
                indexTo = i;
                break;
            }else if(i == cfgHeight)
            {
                indexFrom = i;
                indexTo = i;
            }
        }

        for (int i = 0; i < this.mMarkValue.Length; i++)
        {
            // Labels use the lower row. At distance 4 they read 100, 200 and so on, negated when
            // isNegative.
            float v = config[indexFrom, INDEX_WIND] * (i + 1);
            if(isNegative)
            {
                v = -v;
            }
            this.mMarkValue[i].text = v+string.Empty;
        }
      

        // 每个格子代表的距离
        float windScale = 40f;
        if (indexFrom == indexTo)
        {
            windScale = config[indexTo, INDEX_WIND];
        }
        else
        {
            // Linear interpolation between the two rows. At distance 4: (4 - 3) / (5 - 3) * (80 -
            // 100) + 100 = 90.
            windScale = (currentDistance - config[indexFrom, INDEX_SCALE]) / (config[indexTo, INDEX_SCALE] - config[indexFrom, INDEX_SCALE]) * (config[indexTo, INDEX_WIND] - config[indexFrom, INDEX_WIND]) + config[indexFrom, INDEX_WIND];
        }
        if (isNegative)
        {
            windScale = -windScale;
        }

        // Wind units per panel pixel, spreading the labelled span over the panel width. With 3
        // labels, windScale 90 and width 300: 2.5 * 90 / 300 = 0.75.
        float halfDistance =( this.mMarkValue.Length -1+0.5f)* windScale / this.mMarkPanel.rect.width;
        for (int i = 0; i < this.mMark.Length; i++)
        {
            // Marks sit at half-tick steps. Using the earlier numbers, 50 and 100 become x 66.7
            // and 133.3, and any mark whose magnitude reaches the panel width is hidden.
            float v = config[indexFrom, INDEX_WIND]/2 * (i + 1);
            Vector2 pos = this.mMark[i].anchoredPosition;
            pos.x = v / halfDistance;
            this.mMark[i].anchoredPosition = pos;
            this.mMark[i].gameObject.SetActive(Mathf.Abs(pos.x) < mMarkPanel.rect.width);
        }

        if((SectionManager.Instance.stageLevel.wind_direction > 0 && !isNegative) ||(SectionManager.Instance.stageLevel.wind_direction < 0 && isNegative))
        {
            this.mWindOffset =(Mathf.Abs(SectionManager.Instance.stageLevel.wind_direction)) / halfDistance;

            Vector2 pos = mAimMark.anchoredPosition;
            pos.x = GetWindAffectAimX();
            mAimMark.anchoredPosition = pos;
        }
    }

    /// <summary>
    /// Stays 0 until the wind sign matches isNegative, so GetWindAffectAimX returns the original
    /// aim x until then. Otherwise it holds |wind| / halfDistance.
    /// </summary>
    float mWindOffset = 0;
    public float GetWindAffectAimX()
    {
        return mWindOffset + mAimMarkPosOrignal.x;
    }
}
