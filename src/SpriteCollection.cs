/*
 * Holds a sprite list; Awake makes the last awakened copy the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteCollection : MonoBehaviour {

    public List<Sprite> spriteInfoList = new List<Sprite>();

    void Awake()
    {
        Instance = this;
    }

    public static SpriteCollection Instance = null;
}
