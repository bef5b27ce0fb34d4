/*
 * Collects a key when a MyPlayer actor enters this trigger: it sets the key flag in GameManager
 * and local data, raises the saved card count, shows it on GameMenu and hides itself.
 */
using UnityEngine;
using _Scripts.UI;
using _Scripts.UI._UIBase;

public class Key : MonoBehaviour {
	
	void OnTriggerEnter (Collider _Other) {
        Actor _Player = _Other.gameObject.GetComponent<Actor>();
        if (_Player&&_Player.actorType==E_ActorType.MyPlayer)
        {
            GameManager.Instance.isGetKey = true;
            LocalDataManager.SetLocalData(LocalDataType.GetKey, true);
            int _Card = LocalDataManager.GetLocalData(LocalDataType.CardNum, 0);
            _Card += 1;
            // The count is capped at 3, so a saved count of 3 goes to 4 and is then set back to 3.
            if (_Card>3)
            {
                _Card = 3;
            }
            LocalDataManager.SetLocalData(LocalDataType.CardNum, _Card);
            (ShellManager.Instance.activeMenu as GameMenu).ShowKey(transform.position, _Card);
            gameObject.SetActive(false);
        }
	}


}
