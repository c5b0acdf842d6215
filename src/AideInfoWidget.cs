/*
 * Stores an aide id, from the first Init option or from OnAideIdChanged, then runs the data and UI
 * refresh steps, whose bodies are empty.
 */
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

public class AideInfoWidget : WidgetBase  {
	public Label name;
	public Label level;
	public Label power;
	public Label fire;
	public ProgressBar progressBar;

	private int _id;


	public override void Init (params object[] options)
	{
		// The first option must be a boxed int, or the cast throws.
		_id = (int)options [0];

		RefreshData ();
		RefreshUI ();
	}
	
	public void OnAideIdChanged(int id)
	{
		_id = id;
		RefreshData();
		RefreshUI();
	} 

	private void RefreshData()
	{

	}

	private void RefreshUI()
	{

	}
}
