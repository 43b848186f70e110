// Stands in for the EZ GUI plugin: the sprite, text, button, toggle and scroll-list members the game calls; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP }
}

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD { UPPER_LEFT, MIDDLE_CENTER }

	public ANCHOR_METHOD anchor;
	public float width, height;
	public Vector2 pixelDimensions, lowerLeftPixel;
	bool m_hidden;

	public void Hide(bool hide) { m_hidden = hide; }
	public bool IsHidden() { return m_hidden; }
	public void SetSize(float w, float h) { width = w; height = h; }
	public void Setup(float w, float h, Vector2 lowerLeft, Vector2 dimensions) { SetSize(w, h); lowerLeftPixel = lowerLeft; pixelDimensions = dimensions; }
	// Shows only the left part of the sprite; nothing is drawn here, so it changes nothing.
	public void TruncateRight(float pct) { }
}

public class SimpleSprite : SpriteRoot { }

public class AutoSpriteBase : SpriteRoot
{
	// The animation and frame last asked for (tests read the frame back).
	public int AnimIndex { get; private set; }
	public int AnimFrame { get; private set; }

	public void PlayAnim() { PlayAnim(AnimIndex, 0); }
	public void PlayAnim(int index) { PlayAnim(index, 0); }
	public void PlayAnim(int index, int frame) { AnimIndex = index; AnimFrame = frame; }
}

public class PackedSprite : AutoSpriteBase
{
	// The project's animation numbers.
	public enum ANI { STAND, ON, OFF }
}

public class SpriteText : MonoBehaviour, IShownText
{
	public Color color = new Color(1, 1, 1, 1);
	public string Text { get; set; } = "";
	public void SetColor(Color c) { color = c; }
}

// A control that `click` taps: when enabled and shown, it invokes methodToInvoke on scriptWithMethodToInvoke.
public class AutoSpriteControlBase : AutoSpriteBase, ITapTarget, IShownText
{
	// Properties, not fields, so that the engine's wiring of empty serialized fields leaves them alone.
	public MonoBehaviour scriptWithMethodToInvoke { get; set; }
	public string methodToInvoke { get; set; } = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke { get; set; } = POINTER_INFO.INPUT_EVENT.TAP;
	public string Text { get; set; } = "";
	bool m_enabled = true;

	public bool controlIsEnabled { get { return m_enabled; } set { m_enabled = value; } }

	public void Tap()
	{
		if (!controlIsEnabled || IsHidden()) return;
		OnTap();
		MonoBehaviour target = scriptWithMethodToInvoke;
		if (target == null || string.IsNullOrEmpty(methodToInvoke)) return;
		if (World.FindMethod(target.GetType(), methodToInvoke, false) != null) World.Call(target, methodToInvoke);
		else Debug.Log(name + ": no method " + methodToInvoke + " on " + target.GetType().Name);
	}

	protected virtual void OnTap() { }
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, DISABLED }

	CONTROL_STATE m_state;
	public CONTROL_STATE controlState { get { return m_state; } }

	// The disabled state and controlIsEnabled go together.
	public void SetControlState(CONTROL_STATE s) { m_state = s; controlIsEnabled = s != CONTROL_STATE.DISABLED; }
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public int StateNum { get; private set; }

	public void SetToggleState(int s) { StateNum = s; }
	// Moves to the next of its two states (a tap does this before invoking).
	public void ToggleState() { StateNum = (StateNum + 1) % 2; }
	protected override void OnTap() { ToggleState(); }
}

public class UIListItem : AutoSpriteControlBase
{
	internal UIScrollList m_list;
	protected override void OnTap() { if (m_list != null) m_list.SelectedItem = this; }
}

public class UIScrollList : MonoBehaviour
{
	readonly List<UIListItem> m_items = new List<UIListItem>();
	float m_pos;

	public int Count { get { return m_items.Count; } }
	public UIListItem SelectedItem { get; internal set; }
	public float ScrollPosition { get { return m_pos; } }

	public UIListItem GetItem(int i) { return m_items[i]; }
	public void ScrollListTo(float pos) { m_pos = Math.Clamp(pos, 0f, 1f); }

	// Instantiates the prefab as a child of the list and inserts it (at the end when index is past it).
	public UIListItem CreateItem(GameObject prefab) { return CreateItem(prefab, m_items.Count); }
	public UIListItem CreateItem(GameObject prefab, int index) { return Insert((GameObject)Instantiate(prefab), index); }

	// Takes an existing object into the list, at the end.
	public void AddItem(GameObject go) { Insert(go, m_items.Count); }

	UIListItem Insert(GameObject go, int index)
	{
		UIListItem item = go.GetComponent<UIListItem>();
		if (item == null) item = go.AddComponent<UIListItem>();
		go.transform.parent = transform;
		// A list shows its items: one taken in inactive is activated with its children.
		if (!go.active) foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.active = true;
		item.m_list = this;
		m_items.Insert(Math.Min(Math.Max(index, 0), m_items.Count), item);
		return item;
	}

	public void RemoveItem(int index, bool destroy)
	{
		UIListItem item = m_items[index];
		m_items.RemoveAt(index);
		item.m_list = null;
		if (SelectedItem == item) SelectedItem = null;
		if (destroy) Destroy(item.gameObject);
	}

	public void ClearList(bool destroy)
	{
		while (m_items.Count > 0) RemoveItem(m_items.Count - 1, destroy);
	}
}
