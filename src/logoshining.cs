/*
 * Alternates a UITexture shine effect by swapping its render callback between a one-second sweep
 * phase and a two-second hold phase, during which _uvaddspeed stays at 0.5.
 */
using UnityEngine;

public class LogoShining : MonoBehaviour {

    private Material mat;
    private float fTime;
    private bool flag;
    private float showTime = 1;

    private void Awake() {
        mat = GetComponent<UITexture>().material;
    }

    private void Show( Material mat ) {
        // fTime runs from 0 to showTime here, so the value moves from -0.5 to 0.5; fTime 0.25
        // gives -0.25.
        mat.SetFloat( "_uvaddspeed", fTime /showTime - 0.5f );
    }

    private void Hide( Material mat ) {
        mat.SetFloat( "_uvaddspeed", 0.5f );
    }
    // Update is called once per frame
    void Update () {

        if (!flag)
        {
            fTime += Time.deltaTime;
            if (fTime > showTime){
                fTime = 0;
                flag = true;
                // Assignment replaces any other onRender handler.
                GetComponent<UITexture>().onRender = Hide;
            }
        }
        else
        {
            fTime += Time.deltaTime;
            if (fTime> 2)
            {
                fTime = 0;
                flag = false;
                GetComponent<UITexture>().onRender = Show;
            }
        }
    }
}
