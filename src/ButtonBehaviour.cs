/*
 * Binds a UI Button's click to one method, chosen by name from the list a subclass supplies
 * through EventMethods. Picking a name in the inspector looks the method up, renames the button
 * label and GameObject after it, and replaces the click listener with one that invokes that method
 * by reflection.
 */
using System.Linq;
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonBehaviour : SerializedMonoBehaviour
{
	/// <summary>
	/// The base class never sets this, so it stays null until a subclass overrides it; both the
	/// dropdown and the binding need that override.
	/// </summary>
	protected virtual System.Reflection.MethodInfo[] EventMethods { get; }

	private Button m_Button;
	private Text m_Text;
	private UnityAction m_PrevButtonEvent;

	[OnValueChanged("onButtonActionChanged"), ValueDropdown("FunctionNames")] public string FunctionName;

	private ValueDropdownList<string> FunctionNames
	{
		get
		{
			var functions = new ValueDropdownList<string>();

			EventMethods.ForEach(method =>
			{
				functions.Add(method.Name);
			});
			return functions;
		}
	}

	/// <summary>
	/// Caches the Button and the child Text before OnEnable runs, because OnEnable binds the click
	/// and relabels the Text.
	/// </summary>
	private void Awake()
	{
		OnValidate();
	}

	[Button("Simulate Click")]
	void Click()
	{
		m_Button.onClick.InvokeSafe();
	}

	void OnValidate()
	{
		if (m_Button == null)
			m_Button = GetComponent<Button>();

		if (m_Text == null)
			m_Text = GetComponentInChildren<Text>();
	}

	void OnEnable()
	{
		onButtonActionChanged();
	}

	void OnDisable()
	{
		removeClickListener();
	}

	void removeClickListener()
	{
		if (m_PrevButtonEvent != null)
		{
			m_Button.onClick.RemoveListener(m_PrevButtonEvent);
		}
	}

	void onButtonActionChanged()
	{
		var method = EventMethods.FirstOrDefault(m => m.Name == FunctionName);
		
		if (method != null)
		{
			var name = method.Name;
			m_Text.text = name;
			this.name = name;

			// Removing the old listener first keeps one click from firing both the old method and
			// the new one.
			removeClickListener();
			// A click has no arguments to give, so every parameter slot in the array is left null.
			m_PrevButtonEvent = () =>
			{
				method.Invoke(this, new object[method.GetParameters().Length]);
			};
			m_Button.onClick.AddListener(m_PrevButtonEvent);
		}
		else
		{
			Debug.LogErrorFormat("ButtonBehaviour not set on GameObject: {0}", this.name);
		}
	}
}
