/*
 * Shows a fixed hint in a shared dialogue box while the player stands in this trigger, with the
 * text chosen from NoticeID once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{
	public int NoticeID;
	public GameObject DialogueBox;
	public Text DialogueText;

	private string newText;

	// Use this for initialization
	private void Awake()
	{
		// An ID with no case leaves newText unset, and changing NoticeID after Awake has no
		// effect.
		switch (NoticeID)
		{
			case 1:
				newText = "Jump : A";
				break;
			case 2:
				newText = "Pickup & Throw : B";
				break;
			case 3:
				newText = "You Can Awakens The Ankh";
				break;
			case 4:
				newText = "The Bullet Also Can Awakens The Ankh";
				break;
			case 5:
				newText = "The barrier Ankh in its effect";
				break;

			case 50:
				newText = "Thank You For Playing !";
				break;
			case 51:
				newText = "Ludum Dare 43 : Sacrifices Must Be Made";
				break;
			case 52:
				newText = "If The Ankh can Throw";
				break;
			case 53:
				newText = "Any Sugestions Would Be Helpful";
				break;
			case 54:
				newText = "Produced By Cysatix zenvetix";
				break;
		}
   }

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			DialogueText.text = newText;
			DialogueBox.SetActive(true);
		}
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			// Leaving hides the box without clearing its text; the next notice entered overwrites
			// it.
			DialogueBox.SetActive(false);
		}
	}
}
