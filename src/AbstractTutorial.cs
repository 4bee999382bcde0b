using System;
using UnityEngine;

public interface ITutorial
{
	event Action onEnd;
	object Param { get; set; }
	void Start();
	void End();
}

// A step of the tutorial stage, shown with the tutorial canvas's blocker, prompts and label;
// it hands its Param on to the next step.
public abstract class AbstractTutorial : ITutorial
{
	protected object m_param;

	public event Action onEnd;

	protected GameObject _Blocker { get; private set; }
	protected GameObject _TapPrompt { get; private set; }
	protected GameObject _DragPrompt { get; private set; }
	protected GameObject _Label { get; private set; }

	public object Param
	{
		get { return m_param; }
		set { m_param = value; }
	}

	public AbstractTutorial SetObjects(GameObject blocker, GameObject tapPrompt, GameObject dragPrompt, GameObject label)
	{
		_Blocker = blocker;
		_TapPrompt = tapPrompt;
		_DragPrompt = dragPrompt;
		_Label = label;
		return this;
	}

	protected abstract void _Start();

	protected abstract void _End();

	public void Start()
	{
		_Start();
	}

	public void End()
	{
		_End();
		if (onEnd != null)
		{
			onEnd();
		}
	}
}
