/*
 * Holds a tutorial id and phase id, loaded from a column-name dictionary and printed as
 * tutorial|phase.
 */
using System;
using System.Collections.Generic;
using Ixvovik;
public class T_PlayerTutorial : SqlDataBase
{
    /// <summary>
    /// Public fields that InitWithAttributes writes directly. The properties below are get-only, so
    /// these fields are the only way to change the values.
    /// </summary>
    public int tutorial_id;
    public int tutorialphase_id;

    public T_PlayerTutorial()
    {

    }

    public int TutorialID
    {
        get { return tutorial_id; }
    }

    public int TutorialPhaseID
    {
        get { return tutorialphase_id;  }
    }

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        tutorial_id = Convert.ToInt32(data["tutorial_id"]);
        tutorialphase_id = Convert.ToInt32(data["tutorialphase_id"]);
        return this;
    }

    public override string ToString()
    {
        return TutorialID + "|" + TutorialPhaseID;
    }
}
