using System;
using UnityEngine;

namespace Terminus.UI.ModalWindows
{
	/// <summary>
	/// Opens modal windows.
	/// </summary>
	public static class MessageBox
	{
		/// <summary>
		/// Opens a window holding a copy of the content prefab and returns the copy.
		/// </summary>
		public static T ShowContentPrefab<T>(T contentPrefab, string title, Buttons buttons, SortingLayer sortingLayer,
			Darken darken, bool closeOnDarkenClick, Action onAccept, Action onCancel) where T : MonoBehaviour, IModalWindowContent
		{
			var host = new GameObject("ModalWindow").AddComponent<ModalWindowHostBehaviour>();
			var content = UnityEngine.Object.Instantiate(contentPrefab, host.transform);
			content.gameObject.SetActive(true);
			host.Closed += accepted => (accepted ? onAccept : onCancel)?.Invoke();
			host.Open(content);
			return content;
		}
	}
}
