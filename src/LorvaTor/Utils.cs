using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorvaTor
{
    /// <summary>
    /// Shared helpers of the framework; most are extension methods, so they read as members of
    /// the types they serve.
    /// </summary>
    public static class Utils
    {
        #region Listener Lists
        /// <summary>
        /// Creates the list when it is missing, otherwise empties it.
        /// </summary>
        public static void InitAndClearDic<T>(ref SortedList<int, T> i_Dic)
        {
            if (i_Dic == null)
            {
                i_Dic = new SortedList<int, T>();
            }
            else
            {
                i_Dic.Clear();
            }
        }

        /// <summary>
        /// Drops null entries and listeners whose Unity object has been destroyed.
        /// </summary>
        public static void ClearNullInDic<T>(SortedList<int, T> i_Dic)
        {
            for (int i = i_Dic.Count - 1; i >= 0; i--)
            {
                object l_Value = i_Dic.Values[i];
                if (l_Value == null || (l_Value is UnityEngine.Object l_Object && l_Object == null))
                {
                    i_Dic.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Registers i_Item under i_Order. Nothing is added when the item is null (the object does
        /// not implement the list's interface) or when it is an i_ForwardingType: that manager
        /// forwards these events to LifeCycleManager, so a registration would send every forwarded
        /// event back to it for ever. A taken key moves on to the next free one, so listeners
        /// sharing an order keep their registration order.
        /// </summary>
        public static void AddIfNotNull<T>(this SortedList<int, T> i_List, T i_Item, Type i_ForwardingType, int i_Order) where T : class
        {
            if (i_Item == null || (i_ForwardingType != null && i_ForwardingType.IsInstanceOfType(i_Item)))
            {
                return;
            }

            while (i_List.ContainsKey(i_Order))
            {
                i_Order++;
            }

            i_List.Add(i_Order, i_Item);
        }

        /// <summary>
        /// Removes i_Item wherever its key ended up; a null or unregistered item is ignored.
        /// </summary>
        public static void RemoveIfNotNull<T>(this SortedList<int, T> i_List, T i_Item) where T : class
        {
            int l_Index = i_Item == null ? -1 : indexOfItem(i_List, i_Item);
            if (l_Index >= 0)
            {
                i_List.RemoveAt(l_Index);
            }
        }

        /// <summary>
        /// Compares references only, so Unity's equality of destroyed objects plays no part.
        /// </summary>
        private static int indexOfItem<T>(SortedList<int, T> i_List, T i_Item) where T : class
        {
            for (int i = 0; i < i_List.Count; i++)
            {
                if (ReferenceEquals(i_List.Values[i], i_Item))
                {
                    return i;
                }
            }

            return -1;
        }
        #endregion

        #region Reflection & Hierarchy
        /// <summary>
        /// The name of the method that calls it, filled in by the compiler.
        /// </summary>
        public static string GetFuncName([CallerMemberName] string i_CallerName = "")
        {
            return i_CallerName;
        }

        /// <summary>
        /// Depth-first search of the children (inactive ones too) for the first one named
        /// i_Name; the parent itself is not a match. Null when none is found.
        /// </summary>
        public static Transform FindDeepChild(this Transform i_Parent, string i_Name)
        {
            for (int i = 0; i < i_Parent.childCount; i++)
            {
                Transform l_Child = i_Parent.GetChild(i);
                if (l_Child.name == i_Name)
                {
                    return l_Child;
                }

                l_Child = l_Child.FindDeepChild(i_Name);
                if (l_Child != null)
                {
                    return l_Child;
                }
            }

            return null;
        }

        /// <summary>
        /// The T on the child FindDeepChild finds; null when there is no such child or component.
        /// </summary>
        public static T FindDeepChild<T>(this Transform i_Parent, string i_Name) where T : Component
        {
            Transform l_Child = i_Parent.FindDeepChild(i_Name);
            return l_Child != null ? l_Child.GetComponent<T>() : null;
        }
        #endregion

        #region UI Space
        /// <summary>
        /// Maps a screen point (pixels, as Input.mousePosition) into the canvas's local UI space:
        /// canvas units measured from the canvas pivot, z = 0. A Screen Space - Camera canvas goes
        /// through its camera; an overlay canvas through none.
        /// </summary>
        public static Vector3 ScreenToUISpace(this Canvas i_Canvas, Vector3 i_ScreenPosition)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)i_Canvas.transform, i_ScreenPosition, getUICamera(i_Canvas), out Vector2 l_LocalPoint);
            return l_LocalPoint;
        }

        /// <summary>
        /// Maps a world point into the canvas's local UI space: the canvas camera (Camera.main for an
        /// overlay canvas) projects it on the screen, then ScreenToUISpace carries it on.
        /// </summary>
        public static Vector3 WorldToUISpace(this Canvas i_Canvas, Vector3 i_WorldPosition)
        {
            Camera l_Camera = getUICamera(i_Canvas);
            if (l_Camera == null)
            {
                l_Camera = Camera.main;
            }

            return i_Canvas.ScreenToUISpace(l_Camera.WorldToScreenPoint(i_WorldPosition));
        }

        private static Camera getUICamera(Canvas i_Canvas)
        {
            return i_Canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : i_Canvas.worldCamera;
        }
        #endregion

        #region Callbacks
        /// <summary>
        /// The InvokeSafe overloads call the callback only when there is one, so callers need no
        /// null check.
        /// </summary>
        public static void InvokeSafe(this Action i_Action)
        {
            if (i_Action != null)
            {
                i_Action();
            }
        }

        public static void InvokeSafe<T>(this Action<T> i_Action, T i_Value)
        {
            if (i_Action != null)
            {
                i_Action(i_Value);
            }
        }

        public static void InvokeSafe(this UnityAction i_Action)
        {
            if (i_Action != null)
            {
                i_Action();
            }
        }

        public static void InvokeSafe(this UnityEvent i_Event)
        {
            if (i_Event != null)
            {
                i_Event.Invoke();
            }
        }

        /// <summary>
        /// Adds i_Action to the button's onClick; a null action is not added.
        /// </summary>
        public static void AddListener(this Button i_Button, UnityAction i_Action)
        {
            if (i_Action != null)
            {
                i_Button.onClick.AddListener(i_Action);
            }
        }
        #endregion

        #region Analytics
        /// <summary>
        /// A key with a whole-number value, for the params of AnalyticsManagerBase.LogEvent.
        /// </summary>
        public static kv kv(string i_Key, long i_Value)
        {
            kv l_Kv = new kv { key = i_Key };
            l_Kv.SetValueLong(i_Value);
            return l_Kv;
        }
        #endregion

        #region Application
        public static void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// Opens the app's store page: the App Store on iOS builds, Google Play otherwise.
        /// </summary>
        public static void OpenUrlStore(string i_GooglePlayId, string i_AppStoreId)
        {
#if UNITY_IOS
            Application.OpenURL("https://apps.apple.com/app/id" + i_AppStoreId);
#else
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + i_GooglePlayId);
#endif
        }
        #endregion

        #region Android Manifest
        private const string k_AndroidNamespace = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// Writes the package attribute of the manifest root.
        /// </summary>
        public static void UpdateAndroidManifestPackageName(string i_PackageName)
        {
            XmlDocument l_Manifest = loadAndroidManifest();
            if (l_Manifest != null)
            {
                l_Manifest.DocumentElement.SetAttribute("package", i_PackageName);
                l_Manifest.Save(Constants.k_AndroidManifestPath);
            }
        }

        /// <summary>
        /// Reads i_Attribute (e.g. "android:value") of the first element that has the attribute
        /// test i_Selector (e.g. "android:name='applovin.sdk.key'"); empty when there is none.
        /// </summary>
        public static string FetchAndroidManifestData(string i_Selector, string i_Attribute)
        {
            XmlElement l_Element = findAndroidManifestElement(loadAndroidManifest(), i_Selector);
            if (l_Element == null)
            {
                return string.Empty;
            }

            splitAttributeName(i_Attribute, out string l_LocalName, out string l_Namespace);
            return l_Element.GetAttribute(l_LocalName, l_Namespace);
        }

        /// <summary>
        /// Sets i_Attribute of the element Fetch would read to i_Value and saves the manifest.
        /// </summary>
        public static void SaveAndroidManifestData(string i_Value, string i_Selector, string i_Attribute)
        {
            XmlDocument l_Manifest = loadAndroidManifest();
            XmlElement l_Element = findAndroidManifestElement(l_Manifest, i_Selector);
            if (l_Element != null)
            {
                splitAttributeName(i_Attribute, out string l_LocalName, out string l_Namespace);
                l_Element.SetAttribute(l_LocalName, l_Namespace, i_Value);
                l_Manifest.Save(Constants.k_AndroidManifestPath);
            }
        }

        private static XmlDocument loadAndroidManifest()
        {
            if (!File.Exists(Constants.k_AndroidManifestPath))
            {
                Debug.LogErrorFormat("Utils: no Android manifest at {0}", Constants.k_AndroidManifestPath);
                return null;
            }

            XmlDocument l_Manifest = new XmlDocument { PreserveWhitespace = true };
            l_Manifest.Load(Constants.k_AndroidManifestPath);
            return l_Manifest;
        }

        private static XmlElement findAndroidManifestElement(XmlDocument i_Manifest, string i_Selector)
        {
            if (i_Manifest == null)
            {
                return null;
            }

            XmlNamespaceManager l_Namespaces = new XmlNamespaceManager(i_Manifest.NameTable);
            l_Namespaces.AddNamespace("android", k_AndroidNamespace);
            XmlElement l_Element = i_Manifest.SelectSingleNode("//*[@" + i_Selector + "]", l_Namespaces) as XmlElement;
            if (l_Element == null)
            {
                Debug.LogErrorFormat("Utils: no element with {0} in {1}", i_Selector, Constants.k_AndroidManifestPath);
            }

            return l_Element;
        }

        /// <summary>
        /// "android:value" gives "value" in the android namespace; a name without a prefix has
        /// no namespace.
        /// </summary>
        private static void splitAttributeName(string i_Attribute, out string i_LocalName, out string i_Namespace)
        {
            int l_Colon = i_Attribute.IndexOf(':');
            i_LocalName = i_Attribute.Substring(l_Colon + 1);
            i_Namespace = l_Colon < 0 ? string.Empty : k_AndroidNamespace;
        }
        #endregion
    }
}
