/*
 * Subclasses Unity's UI Image without adding behaviour, so instances act as plain Images.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomButtonArea : Image
{
    public CustomButtonArea()
    {
    }
}
