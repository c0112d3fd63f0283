/*
 * Moves the object toward vector2s[0] and then vector2s[1] at moveSpeed units per second while
 * Action is true, and destroys it on reaching the second point.
 */
using UnityEngine;

public class BulletStep : MonoBehaviour {

    public bool Action;
    public Vector2[] vector2s;
    public float moveSpeed;

    /// <summary>
    /// 0 heads for the first point and 1 for the second; vector2s needs at least two entries.
    /// </summary>
    int step = 0;

    private void Update()
    {
        if (Action)
        { 
            if (step == 0)
            {
                transform.position = Vector2.MoveTowards(transform.position, vector2s[0], Time.deltaTime * moveSpeed);
                
                // MoveTowards lands exactly on the target once the step covers the remaining
                // distance, so an exact zero distance is reached.
                if (Vector2.Distance(vector2s[0], transform.position) == 0)
                {
                    step = 1;
                }
            }
            else if (step == 1)
            {
                transform.position = Vector2.MoveTowards(transform.position, vector2s[1], Time.deltaTime * moveSpeed);

                if (Vector2.Distance(vector2s[1], transform.position) == 0)
                {
                    step = 2;
                    Destroy(gameObject);
                }
            }
        }
    }
}
