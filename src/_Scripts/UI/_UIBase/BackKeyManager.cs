/*
 * Keeps one shared list of open popups sorted by ascending depth, so the last entry counts as the
 * topmost, and maps the Escape key onto it. AddToStack skips objects already listed and derives a
 * depth from the distance to the UI reference camera, or from the list size when there is no
 * camera. It then inserts the entry in order. On Escape, an empty list forwards to
 * ShellManager.Instance.BackPressed; otherwise the top entry's UIDialog gets CloseAction unless
 * noBack is set. Every instance method works on the static _instance, which the Instance property
 * creates on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
	public class BackKeyManager
	{

		public class PopupStruct
		{
			/// <summary>
			/// Sort key; larger depths sit later in the list.
			/// </summary>
			public float _depth = 0.0f;
			public GameObject _obj = null;
			/// <summary>
			/// Full type name of the object's UIDialog component, or empty when it has none.
			/// </summary>
			public string _type = "";
		    
			public PopupStruct(GameObject go, string pType, float depth)
			{
				this._obj = go;
				this._type = pType;
				this._depth = depth;
			}
		}
	
		private List<PopupStruct> _stack = null;
		private GameObject UIRefCam = null;
		private static bool hasInit = false;
	
		private static BackKeyManager _instance = null;
	
		/// <summary>
		/// Duplicates are ignored, so adding the same object twice leaves one entry.
		/// </summary>
		public void AddToStack(GameObject obj)
		{
			if(!_instance.Find(obj))
			{
				_instance.AddToStackImpl(obj);
			}
		}
	
		private bool Find(GameObject objFind) {
			foreach (PopupStruct ps in _instance._stack)
			{
				if (ps._obj == objFind) 
				{
					return true;
				}
			}
			
			return false;
		}
		
		private void AddToStackImpl(PopupStruct ps)
		{
			if (_instance._stack.Count == 0)
			{
				_instance._stack.Add(ps);
			}
			else
			{
				// An entry at least as deep as the current top is appended; anything shallower
				// goes through InsertImpl.
				if (_instance._stack[_instance._stack.Count - 1]._depth <= ps._depth)
				{
					_instance._stack.Add(ps);
				}
				else
				{
					_instance.InsertImpl(ps._depth, ps);
				}
			}
		}
	
		private void AddToStackImpl(GameObject obj) {
			string strType = string.Empty;
	    
			if (obj.GetComponent<UIDialog>() != null)
			{
				strType = obj.GetComponent<UIDialog>().GetType().ToString();
			}
			float depth = _instance.CalcDistBetween(obj);
			PopupStruct ps = new PopupStruct(obj, strType, -1);

			// Without a reference camera the depth becomes the list size plus one, so a list of
			// two gives 3. With no camera, popups therefore stack in the order they were added.
			if (depth == -1)
			{
				depth = _instance._stack.Count + 1;
			}
			ps._depth = depth;
			_instance.AddToStackImpl(ps);

		}
	
		private float CalcDistBetween(GameObject popup) 
		{
			if (_instance.UIRefCam == null) 
			{
				// -1 signals that no camera is set, and AddToStackImpl replaces it.
				return -1.0f;
			}
			return Mathf.Abs(Vector3.Distance(popup.transform.position, _instance.UIRefCam.transform.position));
		}
	
		/**
		* 是否有dialog
		*/ 
		public bool isHasDialog()
		{
			return _instance._stack.Count > 0;
		}
	/**
	 * Manager Backkey to solve popups
	 * this method do not defines UITouch or other controller
	 */
		public void CheckBackKey() {
			if(Input.GetKeyUp (KeyCode.Escape))
			{
				if(!isHasDialog())
				{
					ShellManager.Instance.BackPressed ();
				}else{
					_instance.ProcessPopups();
				}

			}
		}
	
		private void InsertImpl(float depth, PopupStruct ps) 
		{
			// The search starts at the middle and moves right by half the remaining span, or left
			// by half the index, until a neighbour brackets the depth. For depths [1, 3, 5, 7] and
			// a new depth 4: loc is 2 and 5 is greater, while index 1 holds 3, which is not
			// greater. The entry is inserted at 2, giving [1, 3, 4, 5, 7].
			int loc = _instance._stack.Count / 2;
			Debug.Log("LORROVIA --> stack count --> " + _instance._stack.Count);
			for(int i = 0; i < _instance._stack.Count; i++)
			{
				Debug.Log("LORROVIA --> index --> " + i + " --> depth is --> " + _instance._stack[i]._depth);
			}
			while(true)
			{
				Debug.Log("LORROVIA --> loc is --> " + loc);
				if(_instance._stack[loc]._depth < depth)
				{
					if(loc + 1 >= _instance._stack.Count)
					{
						_instance._stack.Add(ps);
						break;
					}else
					{
						if(_instance._stack[loc + 1]._depth >= depth)
						{
							_instance._stack.Insert(loc + 1,ps);
							break;
						}else{
							loc = loc + (_instance._stack.Count - loc) / 2;
							if(loc > _instance._stack.Count)
							{
								loc = _instance._stack.Count - 1;
							}
						}
					}
				}else if(_instance._stack[loc]._depth > depth)
				{
					if(loc - 1 < 0)
					{
						_instance._stack.Insert(0,ps);
						break;
					}else{
						if(_instance._stack[loc - 1]._depth <= depth)
						{
							_instance._stack.Insert(loc,ps);
							break;
						}else{
							if(loc == 1)
							{
								loc = 0;
							}else{
								loc = loc - loc / 2;
							}
						}
						Debug.Log("LORROVIA --> new loc is --> " + loc);
						if(loc < 0)
						{
							loc = 0;
						}
					}
				}else
				{
					// An equal depth is inserted before the existing entry.
					_instance._stack.Insert(loc ,ps);
					break;
				}
			}
		}
	
		private void RemoveImpl(float depth) 
		{
			// The break after Remove is required, because continuing a foreach over a list just
			// changed makes the enumerator throw. Only the first match is removed.
			foreach(PopupStruct ps in _instance._stack)
			{
				if(ps._depth == depth)
				{
					_instance._stack.Remove(ps);
					break;
				}
			}
		}
	
		private void RemoveImpl(string strType) {
			foreach(PopupStruct ps in _instance._stack)
			{
				if(ps._type == strType)
				{
					_instance._stack.Remove(ps);
					break;
				}
			}
		}
	
		private void RemoveImpl(GameObject objFind) {
			foreach (PopupStruct ps in _instance._stack) {
				if (ps._obj == objFind) {
					_instance._stack.Remove(ps);   
					break;
				}
			}
		}
	
		/// <summary>
		/// Creates the single instance only once; later calls just set hasInit.
		/// </summary>
		public static void Init()
		{
			hasInit = true;
			if (_instance == null)
			{
				_instance = new BackKeyManager();
				_instance._stack = new List<PopupStruct>();
				_instance.UIRefCam = null;
			}
		}

		public static BackKeyManager Instance
		{
			get
			{
				if(!hasInit)
				{
					Init();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Returns the top entry without removing it, or null when the list is empty.
		/// </summary>
		public PopupStruct PopFromStack() 
		{
		    return _instance.PopFromStackImpl();
		}

		public void PopAllFromStack() {
		    if (_instance._stack.Count != 0) {
		        _instance._stack.Clear();
		    }   
		}
	
		private PopupStruct PopFromStackImpl()
		{
			if (_instance._stack.Count == 0)
			{
				return null;
			}
			return _instance._stack[_instance._stack.Count - 1];
		}
	
		/// <summary>
		/// Closing is left to the dialog's CloseAction, and this method leaves the entry in the
		/// list.
		/// </summary>
		public void ProcessPopups()
		{
			PopupStruct ps = _instance.PopFromStack();
			if (ps != null)
			{
				if (ps._obj.GetComponent<UIDialog>() != null)
				{
					if(!ps._obj.GetComponent<UIDialog>().noBack)
						ps._obj.GetComponent<UIDialog>().CloseAction();
				}else
				{
					Debug.Log(ps._obj.name + " dont have UIdialog!");
				}
			}
		}
	
		public void RemoveFromStack(GameObject obj)
		{
			_instance.RemoveImpl(obj);
		}

		/// <summary>
		/// Until this is set, new popups get their depths from the list size.
		/// </summary>
		public void SetUIReferenceCamera(GameObject cam)
		{
			_instance.UIRefCam = cam;
		}

	}
}
