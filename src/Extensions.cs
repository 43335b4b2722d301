using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Collection helpers for the cloneable collections, and component accessors for GameObjects.
/// </summary>
public static class Extensions {
	/// <summary> True when both lists hold equal elements in the same order; false against null. </summary>
	public static bool ListEqual<T>(List<T> list, List<T> other) {
		if (list == null || other == null || list.Count != other.Count)
			return false;
		for (int i = 0; i < list.Count; i++) {
			if (!object.Equals(list[i], other[i]))
				return false;
		}
		return true;
	}

	/// <summary> A copy whose elements are the elements' clones. </summary>
	public static List<T> CloneList<T>(List<T> list) where T : class, ICloneable {
		List<T> copy = new List<T>(list.Count);
		foreach (T item in list)
			copy.Add(item == null ? null : (T)item.Clone());
		return copy;
	}

	/// <summary> True when both hold the same keys with equal values; false against null. </summary>
	public static bool DictionaryEqual<TKey, TValue>(Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> other) {
		if (dictionary == null || other == null || dictionary.Count != other.Count)
			return false;
		foreach (KeyValuePair<TKey, TValue> pair in dictionary) {
			TValue value;
			if (!other.TryGetValue(pair.Key, out value) || !object.Equals(pair.Value, value))
				return false;
		}
		return true;
	}

	/// <summary> A copy whose values are the values' clones. </summary>
	public static Dictionary<TKey, TValue> CloneDictionary<TKey, TValue>(Dictionary<TKey, TValue> dictionary) where TValue : class, ICloneable {
		Dictionary<TKey, TValue> copy = new Dictionary<TKey, TValue>(dictionary.Count);
		foreach (KeyValuePair<TKey, TValue> pair in dictionary)
			copy.Add(pair.Key, pair.Value == null ? null : (TValue)pair.Value.Clone());
		return copy;
	}

	public static tk2dBaseSprite Sprite(this GameObject go) { return go.GetComponent<tk2dBaseSprite>(); }
	public static tk2dTextMesh Text(this GameObject go) { return go.GetComponent<tk2dTextMesh>(); }
	public static ViewController ViewController(this GameObject go) { return go.GetComponent<ViewController>(); }
	public static UIPanel UIPanel(this GameObject go) { return go.GetComponent<UIPanel>(); }
	public static UIWidget UIWidget(this GameObject go) { return go.GetComponent<UIWidget>(); }
	public static UISprite UISprite(this GameObject go) { return go.GetComponent<UISprite>(); }

	public static void SetAlpha(this tk2dBaseSprite sprite, float alpha) {
		Color color = sprite.color;
		color.a = alpha;
		sprite.color = color;
	}
}
