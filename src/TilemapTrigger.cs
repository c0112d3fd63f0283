/*
 * Base for level triggers: when an object tagged Player enters, it calls DoSomething, which
 * subclasses override. With Once it fires only on the first entry; with Everytime it fires on
 * every entry.
 */
using UnityEngine;

public class TilemapTrigger : MonoBehaviour
{
	public enum TriggerType
	{
		Once,
		Everytime
	}

	public TriggerType triggerType;

	private bool alreadyTriggered;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject.tag != "Player")
			return;

		if (triggerType == TriggerType.Once && alreadyTriggered)
		{
			return;
		}

		alreadyTriggered = true;

		DoSomething();
	}

	public virtual void DoSomething()
	{

	}
}
