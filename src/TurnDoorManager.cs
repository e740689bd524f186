/*
 * Tracks unlocked scenes and hands them out by priority, lowering a scene's priority after it is
 * used, so that scenes take turns. It also records the first locked scene.
 */
using System.Collections.Generic;


public class SceneStruct
{
    public SceneType sceneType;

    public int priority;
}

public class TurnDoorManager : SingletonBase<TurnDoorManager>
{
    List<SceneStruct> sceneList = new List<SceneStruct>();

    /// <summary>
    /// 当下是未解锁的
    /// </summary>
    SceneType newSceneType = SceneType.Null;

    /// <summary>
    /// Reads scene states from index 1 upward. A state of 1 adds the scene with priority 100000 +
    /// i; other states are not listed, and the first of them becomes newSceneType.
    /// </summary>
    public void Init()
    {
        sceneList.Clear();
        newSceneType = SceneType.Null;

        int[] sceneStateArr = SingletonBase<PlayerData>.Instance.GetSceneState();//得到的列表会包含null
        for (int i = 1; i < sceneStateArr.Length; i++)
        {
            SceneStruct sceneStruct = new SceneStruct();
            sceneStruct.sceneType =(SceneType)i;
            if(sceneStateArr[i] ==1)
            {
                sceneStruct.priority = 100000 + i;
                sceneList.Add(sceneStruct);
            }
            else
            {
                sceneStruct.priority = 0;
                if (newSceneType == SceneType.Null)
                {
                    newSceneType = sceneStruct.sceneType;
                }
            }
        }
    }

    private int CompareScene(SceneStruct x, SceneStruct y)
    {
        return y.priority.CompareTo(x.priority);
    }
    
    /// <summary>
    /// Sorts descending and returns the highest scene, or Null when nothing is unlocked. For
    /// example, priorities 100001 and 100002 return scene 2.
    /// </summary>
    public SceneType GetSceneTypeByPriority()
    {
        if (sceneList == null || sceneList.Count < 1)
        {
            return SceneType.Null;
        }
        else
        {
            sceneList.Sort(CompareScene);
            return sceneList[0].sceneType;
        }
    }

    /// <summary>
    /// Lowers the scene's priority by 10, so 100002 becomes 99992 and scene 1 is returned next.
    /// </summary>
    public void SetPriorityBySceneType(SceneType sceneType)
    {
        for (int i = 0; i < sceneList.Count; i++)
        {
            if (sceneList[i].sceneType == sceneType)
            {
                sceneList[i].priority -= 10;
                break;
            }
        }
    }

    public SceneType GetNewSceneType()
    {
        return newSceneType;
    }
}
