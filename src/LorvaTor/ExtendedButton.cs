/*
 * Wraps a UI button so code can react to press and release directly: onDown runs after the base
 * press handling, onUp after the base release handling.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LorvaTor
{
    public class ExtendedButton : Button
    {
        /// <summary>
        /// Both start as empty lambdas, so a button with no handlers assigned can still invoke
        /// them.
        /// </summary>
        public Action onDown = () => { };
        public Action onUp = () => { };

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            onDown();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            onUp();
        }
    }
}
