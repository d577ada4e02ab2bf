/*
 * Counts frame time from scene start and, once more than two seconds have passed, loads the menu
 * scene.
 */
using UnityEngine;



public class LogoManage : MonoBehaviour {

    float _showLogoTime = 2f;
    float _showLogoTimeCount;



    void Start () {
        _showLogoTimeCount = 0;
    }


    void Update () {

        _showLogoTimeCount = _showLogoTimeCount + Time.deltaTime;
        // The check is strictly greater than, so reaching exactly two seconds still waits one more
        // frame.
        if (_showLogoTimeCount > _showLogoTime) {
            Application.LoadLevel("MenuScene2");
        }
    }
}
