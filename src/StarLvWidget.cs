/*
 * Shows a level as a letter grade, with 1 through 10 mapping from G up to SSS. SetShowLv first
 * writes a placeholder, so any other level leaves that placeholder visible.
 */
using UnityEngine;

	public class StarLvWidget : MonoBehaviour
	{
		private int _lv;
		public Label StartQuality;

		public void SetShowLv(int lv)
		{
			_lv = lv;
			StartQuality.Text = "111";
			UpdateUI(_lv);
		}

		/// <summary>
		/// The parameter shadows the _lv field. The method writes the label and returns it.
		/// </summary>
		Label UpdateUI(int _lv)
		{
			switch (_lv)
			{
				case 1:
					StartQuality.Text = "G";
					break;
				case 2:
					StartQuality.Text = "F";
					break;
				case 3:
					StartQuality.Text = "E";
					break;
				case 4:
					StartQuality.Text = "D";
					break;
				case 5:
					StartQuality.Text = "C";
					break;
				case 6:
					StartQuality.Text = "B";
					break;
				case 7:
					StartQuality.Text = "A";
					break;
				case 8:
					StartQuality.Text = "S";
					break;
				case 9:
					StartQuality.Text = "SS";
					break;
				case 10:
					StartQuality.Text = "SSS";
					break;
				default:
					break;
			}

			return StartQuality;
		}
	}
