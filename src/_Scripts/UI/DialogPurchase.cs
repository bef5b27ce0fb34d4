/*
 * Fills a purchase list with six PurchaseItem rows, each given its index 0-5, placed 140 units
 * apart downward under root (y 0, -140, ... -700), and closes with the UI close sound.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI {
	public class DialogPurchase : UIDialog {
		public UnityEngine.Transform root;

		private int h = 140;

		public void Set () {
			UnityEngine.GameObject prefab = UnityEngine.Resources.Load ("UI/Item/PurchaseItem") as UnityEngine.GameObject;
			for (int i = 0; i < 6; i++) {
				GameObject go = UnityEngine.Object.Instantiate (prefab) as UnityEngine.GameObject;
				go.transform.parent = root;
				go.transform.localPosition = new Vector3 (0, -i * h, 0);
				go.transform.localScale = UnityEngine.Vector3.one;
				PurchaseItem item = go.GetComponent<PurchaseItem> ();
				item.Set (i);
			}
		}

		public override void CloseAction () {
			AudioManager.Instance.PlaySound (SoundIds.Ui_close);
			Close ();
		}
	}
}
