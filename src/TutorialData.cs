/*
 * Plain holder for a tutorial id and phase; Init copies both from another instance and returns
 * this one.
 */
using Ixvovik;

public class TutorialData
{
    public int TutorialID;
    public int TutorialPhaseID;

    public TutorialData()
    {

    }

    public TutorialData Init(TutorialData _data)
    {
        TutorialID = _data.TutorialID;
        TutorialPhaseID = _data.TutorialPhaseID;
        return this;
    }
}
