using System;
using UnityEngine;

namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// A UI widget that NGUI's camera clicks and presses, typed by the sprite data it shows: it raises
    /// onWidgetClicked and onWidgetPressed; Pressed shows the pressed look (its widget darkened).
    /// </summary>
    public abstract class TallenorUIWidget<T> : MonoBehaviour
    {
        private static readonly Color PressedTint = new Color(0.75f, 0.75f, 0.75f, 1f);

        public event Action<TallenorUIWidget<T>> onWidgetClicked;
        public event Action<TallenorUIWidget<T>, bool> onWidgetPressed;
        private bool mPressed;
        private Color mNormalColor;

        public bool Pressed
        {
            get { return mPressed; }
            set
            {
                UIWidget tWidget = GetComponent<UIWidget>();
                if (tWidget != null && value != mPressed)
                {
                    if (value)
                    {
                        mNormalColor = tWidget.color;
                    }
                    tWidget.color = value ? mNormalColor * PressedTint : mNormalColor;
                }
                mPressed = value;
            }
        }

        private void OnClick()
        {
            if (onWidgetClicked != null)
            {
                onWidgetClicked(this);
            }
        }

        private void OnPress(bool pIsDown)
        {
            if (onWidgetPressed != null)
            {
                onWidgetPressed(this, pIsDown);
            }
        }
    }
}
