/*
 * Shows one of two visuals by enabling one renderer and disabling the other, and remembers which
 * is showing so callers can query it. Awake applies the inspector default.
 */
using UnityEngine;

public class SelectableButton : MonoBehaviour 
{
    public GameObject normalState;
    public GameObject selectedState;
    public string id;
    public bool defaultSelected;
    bool selected;

    void Awake()
    {
        select(defaultSelected);
    }

    public void select(bool status)
    {
        selected = status;

        // Both renderers are set on every call, so exactly one visual shows whatever the previous
        // state was.
        if(selected)
        {
            normalState.renderer.enabled = false;
            selectedState.renderer.enabled = true;
        }
        else
        {
            normalState.renderer.enabled = true;
            selectedState.renderer.enabled = false;
        }
    }

    public bool isSelected()
    {
        return selected;
    }
}
