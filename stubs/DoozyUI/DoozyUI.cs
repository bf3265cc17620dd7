// Stand-in for DoozyUI: UIElement show/hide animations that run over game time and raise their animation
// events (the host wires them to the panel's scripts), UIButton, and the global sound and music toggles.
using System;
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public const float ANIMATION_TIME = 0.5f;

        // Raised with "show", "hide", "destroy" and the animation events "onInAnimationFinished",
        // "onOutAnimationStarted" and "onOutAnimationFinished".
        public static event Action<UIElement, string> changed;

        public class Move { public float startDelay; }
        public class Loop { public Move move = new Move(); }

        public Loop loopAnimations = new Loop();
        public bool isVisible = true;
        int animation;

        // An instant show or hide plays no animation and raises no animation event.
        public void Show(bool instantAction = false)
        {
            isVisible = true;
            int current = ++animation;
            changed?.Invoke(this, "show");
            if (!instantAction) Engine.after(ANIMATION_TIME, () => raise(current, "onInAnimationFinished"));
        }

        // Hiding a hidden element does nothing.
        public void Hide(bool instantAction = false)
        {
            if (!isVisible) return;
            isVisible = false;
            int current = ++animation;
            changed?.Invoke(this, "hide");
            if (instantAction) return;
            raise(current, "onOutAnimationStarted");
            Engine.after(ANIMATION_TIME, () => raise(current, "onOutAnimationFinished"));
        }

        void OnDestroy() { changed?.Invoke(this, "destroy"); }

        void raise(int current, string animationEvent)
        {
            if (this == null || current != animation) return;
            changed?.Invoke(this, animationEvent);
        }
    }

    public class UIButton : MonoBehaviour
    {
        public bool allowMultipleClicks = true;
        bool interactable = true;
        public void EnableButton() { interactable = true; }
        public void DisableButton() { interactable = false; }
    }

    public class Soundy
    {
        public float masterVolume = 1f;
    }

    public class UIManager
    {
        static UIManager instance;
        static readonly Soundy soundy = new Soundy();
        public bool isSoundOn = true;
        public bool isMusicOn = true;

        public static UIManager Instance { get { return instance ?? (instance = new UIManager()); } }
        public static Soundy Soundy { get { return soundy; } }
        public static void ToggleMusic() { Instance.isMusicOn = !Instance.isMusicOn; }
        public static void ToggleSound() { Instance.isSoundOn = !Instance.isSoundOn; }
    }
}
