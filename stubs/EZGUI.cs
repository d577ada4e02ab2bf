// Stand-in for the EZ GUI kit: the scroll list, its items and the controls that the weapon shop
// uses, and the UI manager through which taps reach them.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PrefabListItem
{
    public GameObject item;
}

/// <summary>What the controls share: a text, and the method that a tap calls on a script.</summary>
public class UIControl : MonoBehaviour
{
    public string text;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke;
}

public class UIButton : UIControl { }
public class UIListItem : UIButton { }
public class UIStateToggleBtn : UIControl { }

public class UIManager : MonoBehaviour
{
    bool locked;

    public void LockInput() { locked = true; }

    /// <summary>Host: a tap on a control, passed on only while enabled and not locked.</summary>
    public void Tap(UIControl control)
    {
        if (enabled && !locked && control.scriptWithMethodToInvoke)
            Engine.Call(control.scriptWithMethodToInvoke, control.methodToInvoke);
    }
}

public class PackedSprite : MonoBehaviour
{
    /// <summary>The animation playing, or null when static.</summary>
    public string anim;
    public void PlayAnim(int index) { anim = index.ToString(); }
    public void PlayAnim(string animName) { anim = animName; }
    public void RevertToStatic() { anim = null; }
}

/// <summary>Items in a column under the child "Mover", one per prefabItems entry at Start.</summary>
public class UIScrollList : MonoBehaviour
{
    public PrefabListItem[] prefabItems;
    public float itemSpacing = 0.1f;
    public UIListItem SelectedItem;
    readonly List<UIListItem> items = new List<UIListItem>();
    float scrollPosition;

    void Start()
    {
        for (int i = 0; i < prefabItems.Length; i++)
            CreateItem(prefabItems[i].item, i);
    }

    public int Count => items.Count;
    public UIListItem GetItem(int index) => items[index];
    public void SetSelectedItem(int index) { SelectedItem = items[index]; }
    public float ScrollPosition { get => scrollPosition; set => scrollPosition = Math.Clamp(value, 0, 1); }

    public UIListItem CreateItem(GameObject prefab, int index)
    {
        Transform mover = transform.FindChild("Mover");
        GameObject made = (GameObject)Instantiate(prefab, mover.position, Quaternion.identity);
        made.transform.parent = mover;
        items.Insert(index, (UIListItem)made.GetComponent(typeof(UIListItem)));
        Layout();
        return items[index];
    }

    public void RemoveItem(int index, bool destroy)
    {
        if (destroy) Destroy(items[index].gameObject);
        items.RemoveAt(index);
        Layout();
    }

    void Layout()
    {
        Transform mover = transform.FindChild("Mover");
        for (int i = 0; i < items.Count; i++)
            items[i].transform.position = mover.position + new Vector3(0, -itemSpacing * i, 0);
    }
}
