/*
 * On start, waits two frames, then polls every frame until an object named LevelConfig exists. If
 * its TaskLevel has ShowTrain set, it loads the Train prefab from Constant.Path_AI and parents the
 * instance under this object. It places the train at the child "start" with that child's facing,
 * then tweens it to the child "end" with DOTween.
 */
using FrameWork.HotUpdate;
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class ShowTrain : MonoBehaviour
{
    IEnumerator Start()
    {
        for (int i = 0; i < 2; i++)
        {
            yield return CoroutineUtil.WaitForOneFrame;
        }
        GameObject levelConfig = GameObject.Find("LevelConfig");
        // The poll has no time limit; it keeps yielding for as long as LevelConfig is absent.
        while (levelConfig == null)
        {
            levelConfig = GameObject.Find("LevelConfig");

            yield return CoroutineUtil.WaitForOneFrame;
        }
        
        Transform trans = levelConfig.transform;
        if (trans != null)
        {
            var taskLevel = trans.GetComponent<TaskLevel>();
            if (taskLevel != null)
            {
                if (taskLevel.ShowTrain)
                {
                    Object obj = ResManager.GetInstance().Load(Constant.Path_AI+ "Train");
                    if (obj != null)
                    {
                        var train = Instantiate(obj) as GameObject;
                        train.transform.parent = transform;
                        Transform start = transform.Find("start");
                        Transform end = transform.Find("end");
                        train.transform.position = start.position;
                        train.transform.forward = start.forward;
                        // DOMove's second argument is a duration in seconds, so a larger moveSpeed
                        // makes the train arrive later.
                        train.transform.DOMove(end.position, taskLevel.moveSpeed);
                    }
                }
            }
        }
    }
}
