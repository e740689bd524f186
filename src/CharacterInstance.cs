using UnityEngine;

/// <summary>
/// Record of one spawned character model: table id, names, scene transform and AnimatorManager.
/// </summary>
public class CharacterInstance
{
    public int modelId;

    public string modelName;//模型名称

    public string prefabName;//模型prefab名称

    public Transform modelTran;

    public AnimatorManager animManager;//动画控制器
}
