/*
 * On Start, sets the sprite's scale to either its own spriteScale or the shared default, then
 * initializes the LWF data when loadOnStart is set.
 */
using UnityEngine;

public class GenericLWFSprite : LWFSprite
{
    public bool overrideDefaultScale;
    public Vector3 spriteScale = GHConst.LWF_SPRITE_SCALE;

    protected virtual void Start()
    {
        if (overrideDefaultScale)
        {
            gameObject.transform.localScale = spriteScale;
        }
        else
        {
            gameObject.transform.localScale = GHConst.LWF_SPRITE_SCALE;
        }

        if (loadOnStart)
        {
            Initialize();
        }
    }
}
