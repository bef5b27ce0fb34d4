/// <summary>
/// ShellMenu.
/// Base of all sub menu meant to be shown within a shell screen
/// </summary>

using UnityEngine;

namespace _Scripts.UI._UIBase
{
	/// <summary>
	/// Base for a sub menu that a shell screen enters and exits; the screen's header and sub-header
	/// types and indices are set per menu.
	/// </summary>
	public class ShellMenu : MonoBehaviour
	{
		public E_HeaderType headerType = E_HeaderType.None;
		/// <summary>
		/// Not serialized, so it is assigned at runtime and never comes from the inspector.
		/// </summary>
		[System.NonSerialized]public ShellHeader header;
		public int headerIndex = 0;
		public bool dontSlide;
		
		public ControlStateController mainController;
	
		public ControlStateController Controller { get { return mainController; } }
		
		public E_HeaderType subHeaderType = E_HeaderType.None;
		[System.NonSerialized]public ShellHeader subHeader;
		public int subHeaderIndex = 0;
		
		public virtual void Init(){}
		public virtual bool OnBack(){ return false; }
		
		/// <summary>
		/// Slides the main controller in, or shows it at once when dontSlide is set; a menu with no
		/// controller does nothing here.
		/// </summary>
		public virtual void OnEnter()
		{
			if(mainController != null)
			{
				if(dontSlide)
				{
					mainController.BringInImmediate();
				}
				else
				{
					mainController.BringIn();
				}
			}
		}
		
		/// <summary>
		/// Mirrors OnEnter: dismisses with or without the slide, depending on dontSlide.
		/// </summary>
		public virtual void OnExit()
		{
			if(mainController != null)
			{
				if(dontSlide)
				{
					mainController.DismissImmediate();
				}
				else
				{
					mainController.Dismiss();
				}
			}
		}
		
		public virtual void Refresh(){}
		public virtual void SetupMiscVariables(){}
		
		public virtual bool IsShowRedPoint(int index = 0) { return false; }
		
		public int State {
			set;
			get;
		}
	}
}
