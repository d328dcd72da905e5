/*
 * Declares no members, so it behaves exactly as StageObjectLWFSprite.
 */
using UnityEngine;

public class RussiaObjectLWFSprite : StageObjectLWFSprite 
{

}
