/*
 * A pickup that reacts only to the object tagged Player and then destroys itself. types picks the
 * effect and data1 is the amount passed to it.
 */
using UnityEngine;

public class Items : MonoBehaviour
{
    public AudioClip collect;
    public int types;
    public int data1;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag != "Player")
        {
            return;
        }

        // Type 0 heals PlayerControl, 1 heals PlayerWeapon and 2 heals both by data1. Any other
        // type does nothing and the item stays.
        switch (types)
        {
            //recovery
            case 0:
                
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(collect, transform.position, false);

                collision.GetComponent<PlayerControl>().Heal(data1);
                
                Destroy(gameObject);
                break;

            //weapon
            case 1:

                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(collect, transform.position, false);

                collision.GetComponent<PlayerWeapon>().Heal(data1);
                Destroy(gameObject);
                break;

            //dual
            case 2:
                // Unlike types 0 and 1, the sound here comes from PlayerControl.GetItemPlaySE
                // instead of a SoundManager lookup.
                PlayerControl playerControl = collision.GetComponent<PlayerControl>();

                playerControl.Heal(data1);
                playerControl.GetItemPlaySE();

                collision.GetComponent<PlayerWeapon>().Heal(data1);
                Destroy(gameObject);
                break;
        }
    }
}
