// Stand-in for the Unity engine (part UI): canvas and UI components as state; layout and drawing do nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}

	public sealed class CanvasRenderer : Component
	{
		Color color = Color.white;
		public Color GetColor() => color;
		public void SetColor(Color c) => color = c;
		public void SetAlpha(float a) => color.a = a;
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float normalized;
		public int fullPathHash => hash;
		public float length => 0f;
		public float normalizedTime => normalized;
		public bool IsName(string name) => Animator.StringToHash(name) == hash;
	}

	// Remembers which state was played last; no clip is played, so every state has length 0.
	public class Animator : Behaviour
	{
		AnimatorStateInfo[] layers = new AnimatorStateInfo[4];
		public float speed { get; set; } = 1f;
		/// <summary>
		/// This hash differs from the one Unity's StringToHash gives, so a hash taken from the real
		/// engine won't match a state here.
		/// </summary>
		public static int StringToHash(string name) { unchecked { int h = 17; foreach (var c in name ?? "") h = h * 31 + c; return h; } }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		/// <summary>
		/// A layer of -1 always lands on layer 0 here. Unity instead plays the first state with
		/// that name or hash, on whichever layer has it.
		/// </summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
			layers[Math.Max(layer, 0)] = new AnimatorStateInfo { hash = stateNameHash, normalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => layers[layerIndex];
		/// <summary>
		/// Does nothing here, so normalizedTime stays where Play left it; Unity's Update advances
		/// the states by deltaTime.
		/// </summary>
		public void Update(float deltaTime) { }
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnValidate() { }
		public virtual bool IsActive() => isActiveAndEnabled;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		[NonSerialized] Material materialRef;
		public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get => materialRef ?? defaultMaterial; set { materialRef = value; SetMaterialDirty(); } }
		public Material defaultMaterial => defaultGraphicMaterial ?? (defaultGraphicMaterial = new Material(Shader.Find("UI/Default")));
		static Material defaultGraphicMaterial;
		public RectTransform rectTransform => transform as RectTransform;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
		public virtual void SetMaterialDirty() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
		float fill = 1f;
	}

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
	}

	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite selectedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public static Selectable currentSelected { get; private set; }
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
		public SpriteState spriteState { get; set; }
		public virtual bool IsInteractable()
		{
			foreach (var g in GetComponentsInParent<CanvasGroup>(true))
			{
				if (!g.interactable) return false;
							}
			return interactable && isActiveAndEnabled;
		}
		public virtual void Select() => currentSelected = this;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public Graphic graphic { get; set; }
		public bool isOn { get => on; set => Set(value, true); }
		void Set(bool value, bool notify)
		{
			if (on == value) return;
			on = value;
			if (graphic != null) graphic.canvasRenderer?.SetAlpha(on ? 1f : 0f);
			if (notify) onValueChanged.Invoke(on);
		}
		/// <summary>
		/// Any pointer button toggles here, while Unity's Toggle reacts only to the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}


	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}
