/*
 * Coroutines that make a sprite or tilemap flash by swapping its material between Resources
 * Material/White and Material/Default every 0.05 s until the duration ends. Helpers that tint a
 * renderer's material sit alongside them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;


public class SpriteFlicker : MonoBehaviour
{
    public static IEnumerator FlickerSpriteRenderer(SpriteRenderer spriteRenderer, float flickerDuration)
    {
        // Time.time is checked only before each white-then-default pair, so a 0.3 s flicker runs
        // three 0.1 s pairs and can overrun by up to one pair.
        float flickerStop = Time.time + flickerDuration;

        //get default Material 
        Material whiteMaterial = Resources.Load<Material>("Material/White");
        Material materialDefault = Resources.Load<Material>("Material/Default");
        while (Time.time < flickerStop)
        {
            //set white
            spriteRenderer.material = whiteMaterial;
            yield return new WaitForSeconds(0.05f);

            //set metal
            spriteRenderer.material = materialDefault;
            yield return new WaitForSeconds(0.05f);
        }
        // Ends on the default material even when the duration is 0 and the loop never ran.
        spriteRenderer.material = materialDefault;
    }

    public static IEnumerator FlickerTilemapRenderer(TilemapRenderer tilemapRenderer, float flickerDuration)
    {
        float flickerStop = Time.time + flickerDuration;

        //get default Material
        Material whiteMaterial = Resources.Load<Material>("Material/White");
        Material materialDefault = Resources.Load<Material>("Material/Default");
        while (Time.time < flickerStop)
        {
            tilemapRenderer.material = whiteMaterial;

            yield return new WaitForSeconds(0.05f);

            tilemapRenderer.material = materialDefault;

            yield return new WaitForSeconds(0.05f);
        }
        tilemapRenderer.material = materialDefault;
    }

    public static void SpriteColor(SpriteRenderer spriteRenderer, Color32 c)
    {
        // Renderer.material gives this renderer its own copy of the material, so the tint reaches
        // no other renderer.
        spriteRenderer.material.color = c;
    }

    public static void TilemapColor(TilemapRenderer tilemapRenderer, Color32 c)
    {
        tilemapRenderer.material.color = c;
    }

}
