/*
 * Pushes any actor that enters this trigger 10 units along x and switches it to bump movement,
 * heading opposite to the way it faces.
 */
using UnityEngine;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using DG.Tweening;


public class Wall : MonoBehaviour {

	void OnTriggerEnter (Collider _Other) {
        Actor _Player = _Other.gameObject.GetComponent<Actor>();
        if (_Player)
        {
            Vector3 _Pos = _Player.transform.position;
            // An x of 0 or less gets 10 added and anything else loses 10, so x=-4 becomes 6 and
            // x=3 becomes -7.
            _Pos.x = _Pos.x + (_Pos.x<=0?10:-10);
            _Player.transform.position = _Pos;
            _Player.bumpController.speed = 30f;
            _Player.bumpController.bumpDir = -_Player.transform.forward;
            _Player.bumpController.bumpSpeed = 100f;
            _Player.MoveType = E_MoveType.Bump;
        }
    }


}
