/*
 * Inspector-editable target pose for the showcase character root: local position, Euler rotation,
 * uniform scale.
 */
using UnityEngine;
using System;
[Serializable]
public class ShowCharacterConfigure
{
    public Vector3 pos;
    public Vector3 rotation;
    public float scale = 1f;
}
