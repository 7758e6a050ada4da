using UnityEngine;
using myClasses;

// The bullets of a gun (Shoot, ShootMachine), its children. Shoot() fires the next one (also an animation event).
public class Munition : MonoBehaviour
{
    private Bullet[] bullets;
    private int bulletIndex;

    // only one shot goes out while set (the gun aims at a crafted target)
    private bool oneShotOut;
    private bool oneShotFired;

    void Start()
    {
        bullets = GetComponentsInChildren<Bullet>(true);
        bulletIndex = 0;
        oneShotOut = false;
        oneShotFired = false;
    }

    public void OneShotOut(bool condition)
    {
        oneShotOut = condition;
        oneShotFired = false;
    }

    public void Shoot()
    {
        if (oneShotOut && oneShotFired)
        {
            return;
        }

        Bullet bullet = bullets[bulletIndex];
        bulletIndex = (bulletIndex + 1) % bullets.Length;

        bullet.ResetBullet();
        bullet.myTransform.localPosition = Vector3.zero;
        bullet.shootPosition = bullet.myTransform.position;
        bullet.HideBullet(1);
        ColliderManager.EnableAll2DColliders(bullet.myTransform, true);
        bullet.enableColliders = true;
        bullet.shoot = true;

        if (oneShotOut)
        {
            oneShotFired = true;
        }
    }
}
