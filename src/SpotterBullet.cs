/*
 * A bullet type that adds nothing to Bullet_Base; all its behaviour is inherited.
 */
using UnityEngine;

public class SpotterBullet : Bullet_Base
{
}
