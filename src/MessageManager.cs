/*
 * Each AddMessage overload picks a box type and wraps plain Actions as ICallable. Add then queues
 * the message with localized default labels. ShowNext moves the queue head into cur and draws it,
 * and Close clears cur before running the chosen callback and moving on. Messages added before
 * Start only wait, because started stays false until the buttons are wired, and Start then shows
 * the first one. A back-key handler is added for each message shown and removed when it closes.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

// The modal message box: messages wait in a queue and are shown one at a time. It never logs
// errors, since ConfigHelper turns every logged error into a message.
[Serializable]
public class MessageManager : MonoBehaviour
{
	[NonSerialized]
	private static MessageManager instance;

	public GameObject box;
	public exSpriteFont title;
	public exSpriteFont text;
	public CustomButton yesBtn;
	public CustomButton noBtn;
	public CustomButton laterBtn;
	public CustomButton okBtn;
	public exSpriteFont yesText;
	public exSpriteFont noText;
	public exSpriteFont laterText;
	public exSpriteFont okText;

	/// <summary>
	/// One queued request. Its labels are filled when it is added and may later be replaced by
	/// SetYNDisplay or SetChooseDisplay.
	/// </summary>
	private class Message
	{
		public MessageBoxType type;
		public string title;
		public string text;
		public ICallable yes;
		public ICallable no;
		public string yesLabel;
		public string noLabel;
		public string laterLabel;
	}

	private Queue<Message> messages = new Queue<Message>();
	private Message cur;
	/// <summary>
	/// The most recently added message, which the relabel calls change. It is cleared when that
	/// message closes, so a later relabel does nothing.
	/// </summary>
	private Message last;
	private bool started;

	public static MessageManager Instance()
	{
		if (instance == null)
		{
			instance = UnityEngine.Object.FindObjectOfType(typeof(MessageManager)) as MessageManager;
		}
		return instance;
	}

	public virtual void Start()
	{
		yesBtn.releaseFunc = new CallableAction(PressYes);
		noBtn.releaseFunc = new CallableAction(PressNo);
		laterBtn.releaseFunc = new CallableAction(PressLater);
		// OK shares the yes path, so OK and Message boxes run their yes callback.
		okBtn.releaseFunc = new CallableAction(PressYes);
		started = true;
		if (cur == null)
		{
			ShowNext();
		}
	}

	public virtual void AddMessage(string _title, string _text)
	{
		Add(MessageBoxType.Message, _title, _text, null, null);
	}

	/// <summary>
	/// A single callback gives a yes/no box whose no closes with no callback.
	/// </summary>
	public virtual void AddMessage(string _title, string _text, ICallable _yes)
	{
		Add(MessageBoxType.YN, _title, _text, _yes, null);
	}

	public virtual void AddMessage(string _title, string _text, Action _yes)
	{
		AddMessage(_title, _text, Wrap(_yes));
	}

	/// <summary>
	/// Choose adds a third button, later, which closes without any callback.
	/// </summary>
	public virtual void AddMessage(string _title, string _text, ICallable _yes, ICallable _no)
	{
		Add(MessageBoxType.Choose, _title, _text, _yes, _no);
	}

	public virtual void AddMessage(string _title, string _text, Action _yes, Action _no)
	{
		AddMessage(_title, _text, Wrap(_yes), Wrap(_no));
	}

	public virtual void AddOKMessage(string _title, string _text, ICallable _ok)
	{
		Add(MessageBoxType.OK, _title, _text, _ok, null);
	}

	public virtual void AddOKMessage(string _title, string _text, Action _ok)
	{
		AddOKMessage(_title, _text, Wrap(_ok));
	}

	public virtual void AddYNMessage(string _title, string _text, ICallable _yes, ICallable _no)
	{
		Add(MessageBoxType.YN, _title, _text, _yes, _no);
	}

	public virtual void AddYNMessage(string _title, string _text, Action _yes, Action _no)
	{
		AddYNMessage(_title, _text, Wrap(_yes), Wrap(_no));
	}

	// Relabels the most recently added message while it is still waiting or shown.
	public virtual void SetYNDisplay(string _yes, string _no)
	{
		if (last == null)
		{
			return;
		}
		last.yesLabel = _yes;
		last.noLabel = _no;
		if (last == cur)
		{
			// Only the shown box is redrawn; a waiting one shows its new labels once dequeued.
			Display();
		}
	}

	public virtual void SetChooseDisplay(string _yes, string _later, string _no)
	{
		if (last == null)
		{
			return;
		}
		// The later label is set here because SetYNDisplay sets only yes and no.
		last.laterLabel = _later;
		SetYNDisplay(_yes, _no);
	}

	private static ICallable Wrap(Action _action)
	{
		// Null stays null, so a missing action means the button just closes.
		return _action == null ? null : new CallableAction(_action);
	}

	private void Add(MessageBoxType _type, string _title, string _text, ICallable _yes, ICallable _no)
	{
		Message m = new Message();
		m.type = _type;
		m.title = _title;
		m.text = _text;
		m.yes = _yes;
		m.no = _no;
		m.yesLabel = Language.Get("YES", "Menu");
		m.noLabel = Language.Get("NO", "Menu");
		m.laterLabel = Language.Get("RATE_LATER", "Menu");
		messages.Enqueue(m);
		last = m;
		// Before Start, or while another box is open, the message only waits in the queue.
		if (started && cur == null)
		{
			ShowNext();
		}
	}

	private void ShowNext()
	{
		if (messages.Count == 0)
		{
			box.SetActive(false);
			return;
		}
		cur = messages.Dequeue();
		Display();
		InputManager.Instance().AddBackFunction(new CallableAction(PressBack));
	}

	private void Display()
	{
		box.SetActive(true);
		title.text = cur.title;
		text.text = cur.text;
		// YN and Choose show yes and no, and OK and Message show the single OK button. Its label
		// always comes from the language table, not from the stored labels.
		bool yn = cur.type == MessageBoxType.YN || cur.type == MessageBoxType.Choose;
		yesBtn.gameObject.SetActive(yn);
		noBtn.gameObject.SetActive(yn);
		laterBtn.gameObject.SetActive(cur.type == MessageBoxType.Choose);
		okBtn.gameObject.SetActive(!yn);
		yesText.text = cur.yesLabel;
		noText.text = cur.noLabel;
		laterText.text = cur.laterLabel;
		okText.text = Language.Get("OK", "Menu");
	}

	// Closes the shown box first, so a callback may add a new message; the next one shows after it.
	private void Close(ICallable _func)
	{
		if (cur == null)
		{
			return;
		}
		if (last == cur)
		{
			last = null;
		}
		cur = null;
		box.SetActive(false);
		InputManager.Instance().RemoveBackFunction(new CallableAction(PressBack));
		if (_func != null)
		{
			_func.Call(new object[0]);
		}
		// If the callback added a message, Add has already shown it and set cur, so this skip
		// keeps two from showing at once.
		if (cur == null)
		{
			ShowNext();
		}
	}

	public virtual void PressYes()
	{
		// With no box shown, the press does nothing.
		Close(cur == null ? null : cur.yes);
	}

	public virtual void PressNo()
	{
		Close(cur == null ? null : cur.no);
	}

	public virtual void PressLater()
	{
		Close(null);
	}

	// The back key answers "no", or dismisses a box that has only one button.
	public virtual void PressBack()
	{
		if (cur != null && (cur.type == MessageBoxType.OK || cur.type == MessageBoxType.Message))
		{
			PressYes();
		}
		else
		{
			PressNo();
		}
	}
}
