/*
 * Drives a black overlay through the Animator's Show bool and stores one callback per direction.
 * EndShow and EndHide run the most recently stored callback, so a new Show or Hide before then
 * replaces the pending one.
 */
using UnityEngine;
using System;

public class BlackScreen : MonoBehaviour {
    public Animator MyAnimator;
    System.Action _doneShow;
    System.Action _doneHide;
    public void Show(System.Action done) {
        _doneShow = done;
        MyAnimator.SetBool("Show", true);
    }

    public void Hide(System.Action done) {
        _doneHide = done;
        MyAnimator.SetBool("Show", false);
    }

    public void EndShow() {
        if (_doneShow != null) {
            _doneShow.Invoke();
        }
    }

    public void EndHide() {
        if (_doneHide != null) {
            _doneHide.Invoke();
        }
    }
}
