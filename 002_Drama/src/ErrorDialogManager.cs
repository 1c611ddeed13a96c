/*
 * Queues error dialog requests so that only one is on screen at a time. Each request is wrapped in
 * Data and enqueued, and Open shows the head of the queue through SystemDialog.Open only while no
 * dialog is marked open. It adds Closed to the request's closed callback, so closing one dialog
 * shows the next. The queue and flag are static; the static constructor registers Initialize with
 * UIManager.InitializedDelegate, which clears both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ErrorDialogManager {

	public class Data {
		public string message;
		public System.Action opened;
		public System.Action closed;
		public System.Action okButton;
		public System.Action cancelButton;
		public string okText;
		public string cancelText;

		public Data(
			string message,
			System.Action opened,
			System.Action closed,
			System.Action okButton,
			System.Action cancelButton,
			string okText,
			string cancelText)
		{
			this.message = message;
			this.opened = opened;
			this.closed = closed;
			this.okButton = okButton;
			this.cancelButton = cancelButton;
			this.okText = okText;
			this.cancelText = cancelText;
		}

	};

	private static Queue<Data> m_RequestQueue = new Queue<Data>();

	private static bool m_Opened = false;

	static ErrorDialogManager() {
		// UIManager初期化時に一緒に初期化してもらう
		UIManager.InitializedDelegate += ErrorDialogManager.Initialize; //private, use delegate for calling their method.
	}

	/// <summary>
	/// Passes null for the cancel action and cancel text.
	/// </summary>
	public static void RequestSimple(
		string message,
		System.Action opened,
		System.Action closed,
		System.Action okButton,
		string okText) {
		// The okButton argument is passed on as the OK action of a simple dialog.
		ErrorDialogManager.Request(
			message,
			opened,
			closed,
			okButton,
			null,
			okText,
			null);
	}

	public static void RequestConfirm(
		string message,
		System.Action opened,
		System.Action closed,
		System.Action closeButton,
		System.Action okButton,
		System.Action cancelButton,
		string okText,
		string cancelText) {
		ErrorDialogManager.Request(
			message,
			opened,
			closed,
			okButton,
			cancelButton,
			okText,
			cancelText);
	}

	private static void Request(
		string message,
		System.Action opened,
		System.Action closed,
		System.Action okButton,
		System.Action cancelButton,
		string okText,
		string cancelText) {
		ErrorDialogManager.Request(
			new Data(
				message,
				opened,
				closed,
				okButton,
				cancelButton,
				okText,
				cancelText));
	}

	private static void Request(Data req) {

		ErrorDialogManager.m_RequestQueue.Enqueue(req);

		ErrorDialogManager.Open();
	}

	private static void Open() {
		// While a dialog is open, new requests only wait in the queue.
		if (ErrorDialogManager.m_Opened) {
			return;
		}

		if (ErrorDialogManager.m_RequestQueue.Count <= 0) {
			return;
		}

		var req = ErrorDialogManager.m_RequestQueue.Dequeue();

		// Delegate combination with a null closed callback yields just Closed, so chaining works
		// either way.
		req.closed += ErrorDialogManager.Closed;

		SystemDialog.Open(
			req.message,
			req.opened,
			req.closed,
			req.okButton,
			req.okText,
			req.cancelButton,
			req.cancelText,
            false);

		ErrorDialogManager.m_Opened = true;
	}

	private static void Closed() {
		ErrorDialogManager.m_Opened = false;

		// Clearing the flag first lets Open show the next queued request; with an empty queue Open
		// simply returns.
		ErrorDialogManager.Open();
	}

	private static void Initialize() {
		// Queued requests are discarded, so none of their callbacks will run.
		m_RequestQueue.Clear();
		m_Opened = false;
	}

}
