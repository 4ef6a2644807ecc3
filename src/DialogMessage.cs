/*
 * Modal dialog with a message and up to three buttons. ShowMessage or ShowMessageWithCloseButton
 * fills the texts, stores the callbacks and sets IsShowing. A button press records which button
 * was used in pressedButton and starts a transition out of the popup. OnTransitionOutComplete then
 * hides the dialog and runs the callback for that button, so a callback that opens a new dialog is
 * not undone.
 */
using BeautifulTransitions.Scripts.Transitions.Components;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogMessage : Singleton<DialogMessage> {
	[Header("UI")]
	[SerializeField]
	private Text UITextButtonLeft;
	[SerializeField]
	private Text UITextButtonRight;
	[SerializeField]
	private Text UITextMessage;
	[SerializeField]
	private Transform UIDialog;
	[SerializeField]
	private Transform UIPopup;
	[SerializeField]
	private Transform UIButtonLeft;
	[SerializeField]
	private Transform UIButtonClose;
	[SerializeField]
	private Transform UIPleaseWait;

	private Action OnPressButtonRight;
	private Action OnPressButtonLeft;
	private bool IsButtonRight;

	public bool IsShowing;
	private enum State { NONE, LEFT, RIGHT, CLOSE }
	/// <summary>
	/// Which button started the current transition out, read by OnTransitionOutComplete to pick a
	/// callback; CLOSE and NONE run no callback.
	/// </summary>
	private State pressedButton;

	public void ShowPleaseWait( bool show ) {

		UIPleaseWait.gameObject.SetActive ( show );

	}

	public void ShowMessage( string message, string textButtonRight, string textButtonLeft, Action OnButtonRight, Action OnButtonLeft ) {

		UIDialog.gameObject.SetActive( true );
		UIButtonLeft.gameObject.SetActive( true );
		// The close button stays hidden here and is only turned on by ShowMessageWithCloseButton,
		// which calls this method first.
		UIButtonClose.gameObject.SetActive( false );

		UITextButtonRight.text = textButtonRight;
		UITextButtonLeft.text = textButtonLeft;
		UITextMessage.text = message;

		OnPressButtonRight = OnButtonRight;
		OnPressButtonLeft = OnButtonLeft;

		IsShowing = true;

	}

	/// <summary>
	/// Single-button variant: hides the left button and sets only the right callback.
	/// </summary>
	public void ShowMessage( string message, string textButtonRight, Action OnButtonRight ) {

		UIDialog.gameObject.SetActive( true );
		UIButtonLeft.gameObject.SetActive( false );
		UIButtonClose.gameObject.SetActive( false );

		UITextButtonRight.text = textButtonRight;
		UITextMessage.text = message;

		OnPressButtonRight = OnButtonRight;

		IsShowing = true;

	}

	public void ShowMessageWithCloseButton( string message, string textButtonRight, string textButtonLeft, Action OnButtonRight, Action OnButtonLeft ) {

		ShowMessage( message, textButtonRight, textButtonLeft, OnButtonRight, OnButtonLeft );
		UIButtonClose.gameObject.SetActive( true );

	}

	public void OnButtonRight() {

		pressedButton = State.RIGHT;
		TransitionEffect();

	}

	public void OnButtonLeft() {

		pressedButton = State.LEFT;
		TransitionEffect();

	}

	public void OnButtonClose() {

		pressedButton = State.CLOSE;
		TransitionEffect();

	}

	public void TransitionEffect() {

		TransitionManager.Instance.TransitionOut( new GameObject[] { UIPopup.gameObject } );

	}

	public void OnTransitionOutComplete() {

		// The dialog is hidden and flagged as not showing before the callback runs, so a callback
		// that shows another dialog keeps it visible.
		UIDialog.gameObject.SetActive( false );
		IsShowing = false;

		if ( pressedButton == State.RIGHT ) {

			if ( !ReferenceEquals( OnPressButtonRight, null ) ) OnPressButtonRight();

		} else if ( pressedButton == State.LEFT ) {

			if ( !ReferenceEquals( OnPressButtonLeft, null ) ) OnPressButtonLeft();

		}

	}

}
