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
		public bool ignoreParentGroups { get; set; }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool overrideSorting { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public Canvas rootCanvas { get { var c = this; foreach (var p in GetComponentsInParent<Canvas>(true)) c = p; return c; } }
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasRenderer : Component
	{
		Color color = Color.white;
		public Color GetColor() => color;
		public void SetColor(Color c) => color = c;
		public float GetAlpha() => color.a;
		public void SetAlpha(float a) => color.a = a;
		public bool cull { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float normalized;
		public int fullPathHash => hash;
		public int shortNameHash => hash;
		public float length => 0f;
		public float normalizedTime => normalized;
		public float speed => 1f;
		public bool IsName(string name) => Animator.StringToHash(name) == hash;
	}

	// Remembers which state was played last; no clip is played, so every state has length 0.
	public class Animator : Behaviour
	{
		AnimatorStateInfo[] layers = new AnimatorStateInfo[4];
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public static int StringToHash(string name) { unchecked { int h = 17; foreach (var c in name ?? "") h = h * 31 + c; return h; } }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
			layers[Math.Max(layer, 0)] = new AnimatorStateInfo { hash = stateNameHash, normalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
		public void CrossFade(string stateName, float duration, int layer = -1) => Play(stateName, layer);
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => layers[layerIndex];
		public void SetTrigger(string name) { }
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetInteger(string name, int value) { }
		public void Rebind() { }
		public void Update(float deltaTime) { }
	}
	public class RuntimeAnimatorController : Object { }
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
		protected virtual void OnRectTransformDimensionsChange() { }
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
		public virtual Material materialForRendering => material;
		public Material defaultMaterial => defaultGraphicMaterial ?? (defaultGraphicMaterial = new Material(Shader.Find("UI/Default")));
		static Material defaultGraphicMaterial;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform => transform as RectTransform;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
		public Canvas canvas => GetComponentInParent<Canvas>();
		public virtual void SetMaterialDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetAllDirty() { }
		public virtual void SetNativeSize() { }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
		public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) => color = target;
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get => overrideRef ?? sprite; set => overrideRef = value; }
		[NonSerialized] Sprite overrideRef;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
		float fill = 1f;
		public bool fillClockwise { get; set; } = true;
		public int fillOrigin { get; set; }
		public bool preserveAspect { get; set; }
		public bool fillCenter { get; set; } = true;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
	}

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
		public Graphic graphic => GetComponent<Graphic>();
	}

	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite selectedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color selectedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }
		public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white, disabledColor = Color.white, colorMultiplier = 1, fadeDuration = 0.1f };
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public static Selectable currentSelected { get; private set; }
		public bool interactable { get; set; } = true;
		public Transition transition { get; set; } = Transition.ColorTint;
		public Graphic targetGraphic { get; set; }
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
		public SpriteState spriteState { get; set; }
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public Animator animator => GetComponent<Animator>();
		public virtual bool IsInteractable()
		{
			foreach (var g in GetComponentsInParent<CanvasGroup>(true))
			{
				if (!g.interactable) return false;
				if (g.ignoreParentGroups) break;
			}
			return interactable && isActiveAndEnabled;
		}
		public virtual void Select() => currentSelected = this;
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
		public virtual void OnSubmit(BaseEventData eventData) => Press();
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public Graphic graphic { get; set; }
		public ToggleGroup group { get; set; }
		public bool isOn { get => on; set => Set(value, true); }
		public void SetIsOnWithoutNotify(bool value) => Set(value, false);
		void Set(bool value, bool notify)
		{
			if (on == value) return;
			on = value;
			if (graphic != null) graphic.canvasRenderer?.SetAlpha(on ? 1f : 0f);
			if (notify) onValueChanged.Invoke(on);
		}
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class ToggleGroup : UIBehaviour { public bool allowSwitchOff { get; set; } }

	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}
}
