/*
 * First page of a two-step VIP offer: it fills two localized texts, keeps itself drawn above its
 * siblings every frame, and hands off to the second page.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

    public class FreeVipPopPage_One : PopPageBase
    {
        public Text _coindesc;
        public Text _eptext;

        void Start()
        {

        }

        public override void Init(params object[] options)
        {
            // Static values 25 and 26 are multiplied by 100 before formatting, so a stored 0.2 is
            // shown as 20.
            _coindesc.text = string.Format(Ixvovik.Localization.Instance.GetText("Member3"), DAO<StaticValue>.GetById(25).value * 100);
            _eptext.text = string.Format(Ixvovik.Localization.Instance.GetText("Member5"), DAO<StaticValue>.GetById(26).value * 100);
        }

        void Update()
        {
            transform.SetAsLastSibling();
        }

        public void GoFreeVipPopPage_Two()
        {
            PageManager.Instance.PopPage("FreeVipPopPage_Two");
            Close();
        }
    }
