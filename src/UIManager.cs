/*
 * Sits on the UI root of each scene. Screens are prefabs under Resources/Prefabs/UI, created by
 * name under one of the screen anchors and kept by name until destroyed; list rows are kept by
 * name and index. The logical screen is defaultHeight high, and as wide as the display's aspect
 * gives (logicWidth); screenRationToNormal is that width over the 4:3 default width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static UIManager Instance;

	public const string PrefabPath = "Prefabs/UI/";
	public const float defaultWidth = 1024f;
	public const float defaultHeight = 768f;
	public const float manualHeightDiv2 = defaultHeight / 2f;
	public static float screenRationToNormal = 1f;

	public Transform LeftTop;
	public Transform LeftBottom;
	public Transform RightTop;
	public Transform RightBottom;
	public Transform Center;
	public Transform Center3D;

	[NonSerialized]
	public float logicWidth = defaultWidth;
	[NonSerialized]
	public float logicHeight = defaultHeight;

	// Prefabs whose script is not named as the prefab.
	static readonly Dictionary<string, Type> prefabScripts = new Dictionary<string, Type>
	{
		{ "Loading", typeof(DataLoading) },
		{ "ShopGiftComponentUI", typeof(ActivityGiftComponentUI) },
	};

	Dictionary<string, BaseUI> uis = new Dictionary<string, BaseUI>();
	Dictionary<string, BaseUI> componentUIs = new Dictionary<string, BaseUI>();

	void Awake()
	{
		Instance = this;
		logicHeight = defaultHeight;
		logicWidth = defaultHeight * Screen.width / Screen.height;
		screenRationToNormal = logicWidth / defaultWidth;
		// Screens the scene itself holds under the root are known by their object names.
		foreach (BaseUI ui in GetComponentsInChildren<BaseUI>(true))
			uis[ui.name] = ui;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public BaseUI CreateUI(string uiName)
	{
		return CreateUI(uiName, Center, true);
	}

	/// <summary>
	/// An existing screen is reused: moved under the new parent and shown again if it was hidden.
	/// resetTransform puts the copy at the parent's origin with unit scale; otherwise it keeps the
	/// prefab's local placement.
	/// </summary>
	public BaseUI CreateUI(string uiName, Transform parent, bool resetTransform = true)
	{
		BaseUI ui = GetUI(uiName);
		if (ui != null)
		{
			if (parent != null && ui.transform.parent != parent)
				ui.transform.SetParent(parent, false);
			if (!ui.gameObject.activeSelf)
				ui.Show();
			return ui;
		}
		ui = Load(uiName, parent, uiName, resetTransform);
		if (ui == null)
			return null;
		uis[uiName] = ui;
		ui.Show();
		return ui;
	}

	public BaseUI GetUI(string uiName)
	{
		return Find(uis, uiName);
	}

	public bool ContainsUI(string uiName)
	{
		return GetUI(uiName) != null;
	}

	public void Show(string uiName)
	{
		BaseUI ui = GetUI(uiName);
		if (ui != null)
			ui.Show();
	}

	public void Hide(string uiName)
	{
		BaseUI ui = GetUI(uiName);
		if (ui != null)
			ui.Hide();
	}

	public void DestroyUI(string uiName)
	{
		Remove(uis, uiName);
	}

	/// <summary>
	/// Rows are kept under name + index, so callers sharing one name must use distinct indexes.
	/// </summary>
	public BaseUI CreateComponentUI(string uiName, Transform parent, int index)
	{
		string key = uiName + index;
		BaseUI ui = Find(componentUIs, key);
		if (ui != null)
			return ui;
		ui = Load(uiName, parent, key, true);
		if (ui == null)
			return null;
		componentUIs[key] = ui;
		ui.Show();
		return ui;
	}

	public BaseUI GetComponentUI(string uiName, int index)
	{
		return Find(componentUIs, uiName + index);
	}

	public void DestroyComponentUI(string uiName, int index)
	{
		Remove(componentUIs, uiName + index);
	}

	public void SetActive(GameObject go, bool state)
	{
		NGUITools.SetActive(go, state);
	}

	/// <summary>
	/// Screen pixels to logical UI units (the UI root keeps defaultHeight units on the screen's
	/// height), e.g. 360 pixels on a 720 pixel screen give 384.
	/// </summary>
	public Vector3 GetLogicPositionFromScreenPosition(Vector3 screenPosition)
	{
		return screenPosition * (logicHeight / Screen.height);
	}

	BaseUI Load(string prefabName, Transform parent, string objectName, bool resetTransform)
	{
		GameObject go = Instantiate(Resources.Load<GameObject>(PrefabPath + prefabName)) as GameObject;
		Type script;
		// A prefab named otherwise than its script, when it is only a placeholder, is built from
		// the placeholder that carries its script.
		if (go.GetComponent<BaseUI>() == null && prefabScripts.TryGetValue(prefabName, out script))
		{
			Destroy(go);
			go = Instantiate(Resources.Load<GameObject>(PrefabPath + script.Name)) as GameObject;
		}
		BaseUI ui = go.GetComponent<BaseUI>();
		if (ui == null)
		{
			Debug.LogError("UIManager: prefab " + PrefabPath + prefabName + " has no BaseUI");
			Destroy(go);
			return null;
		}
		go.name = objectName;
		go.transform.SetParent(parent == null ? Center : parent, false);
		if (resetTransform)
		{
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		return ui;
	}

	static BaseUI Find(Dictionary<string, BaseUI> map, string key)
	{
		BaseUI ui;
		if (!map.TryGetValue(key, out ui))
			return null;
		// A screen destroyed with its parent or its scene is forgotten here.
		if (ui != null)
			return ui;
		map.Remove(key);
		return null;
	}

	static void Remove(Dictionary<string, BaseUI> map, string key)
	{
		BaseUI ui = Find(map, key);
		if (ui == null)
			return;
		map.Remove(key);
		Destroy(ui.gameObject);
	}
}
