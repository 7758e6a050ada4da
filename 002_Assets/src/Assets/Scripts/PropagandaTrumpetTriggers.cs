/*
 * Turns a trumpet into a one-shot bullet target. The first bullet entering its trigger without
 * firsthit set is stopped and slid onto the trumpet's bullet sprite. The trumpet then reports a
 * hit with its index to the Propaganda and becomes a solid collider on layer 9. Its blow particles
 * are cleared, and the real bullet is hidden at the end of the frame.
 */
using ParticlePlayground;
using myClasses;

using UnityEngine;

public class PropagandaTrumpetTriggers : MonoBehaviour {

    Transform myTransform;
    public Propaganda propagandaScript;
    Transform bulletSprite;
    Transform bullet;
    bool triggerActtive;
    public int trumpetIndex;

    bool lerpBulletToBulletSprite;
    float lerpIndex;
    int lerpSpeed;
    Vector3 lerpStartPosition;
    Vector3 lerpStartEuler;

    PlaygroundParticlesC[] blowParticles;
    // Use this for initialization
    void Start () {
        myTransform = transform;
        // Expects the bullet sprite to be the second child of the first child.
        bulletSprite = myTransform.GetChild(0).GetChild(1);
        bullet = null;

        triggerActtive = true;

        lerpBulletToBulletSprite = false;
        lerpIndex = 0;
        lerpSpeed = 20;
        lerpStartPosition = Vector3.zero;
        lerpStartEuler = Vector3.zero;

        blowParticles = GetComponentsInChildren<PlaygroundParticlesC>();
        DeactivateBlowParticles();
    }
	
    void Update()
    {
        if (lerpBulletToBulletSprite)
        {
            LerpBulletToBulletSprite();
        }
    }

	void OnTriggerEnter2D(Collider2D myCollider)
    {
        Bullet bScript;
        // triggerActtive limits this to a single bullet, and bullets with firsthit set are
        // ignored.
        if (triggerActtive && myCollider.tag == "bullet" && !myCollider.GetComponent<Bullet>().firsthit)
        {
           
                triggerActtive = false;
                lerpBulletToBulletSprite = true;
                bullet = myCollider.transform;
                lerpStartPosition = bullet.position;
                lerpStartEuler = bullet.eulerAngles;
                bScript = myCollider.GetComponent<Bullet>();
                bScript.shoot = false;

        }
    }

    void ConfigureHitCollider()
    {
        BoxCollider2D bCollider = GetComponent<BoxCollider2D>();
        Vector2 size = bCollider.size;
        size.y = 1;
        bCollider.size = size;
        gameObject.layer = 9;
        GetComponent<Collider2D>().isTrigger = false;
    }
    public void DeactivateBlowParticles()
    {
        foreach (PlaygroundParticlesC particleGroup in blowParticles)
        {
            particleGroup.particleCount = 0;
        }
    }
    public void EnableBlowParticles()
    {
        // Needs at least two particle groups: the first gets 20 particles and the second 10.
        blowParticles[0].particleCount = 20;
        blowParticles[1].particleCount = 10;
    }

    void HideBullet()
    {
        Bullet bScript = bullet.GetComponent<Bullet>();
        Color spriteColor = bScript.mySpriterenderer.color;
        spriteColor.a = 0;
        bScript.mySpriterenderer.color = spriteColor;
        bullet.localPosition = Vector3.zero;
    }

    void LerpBulletToBulletSprite()
    {
        // With lerpSpeed 20 the slide takes about 0.05 seconds of frame time. The target is read
        // again each frame, so it follows a moving sprite, and Clamp makes lerpIndex reach exactly
        // 1.
        lerpIndex = Mathf.Clamp(lerpIndex += lerpSpeed * Time.deltaTime, 0, 1);
        bullet.position = Vector3.Lerp(lerpStartPosition, bulletSprite.position, lerpIndex);
        bullet.eulerAngles = Vector3.Lerp(lerpStartEuler, bulletSprite.eulerAngles, lerpIndex);

        if (lerpIndex == 1)
        {
            bulletSprite.gameObject.SetActive(true);
            lerpBulletToBulletSprite = false;
            propagandaScript.HitPropaganda(trumpetIndex);

            ConfigureHitCollider();
            DeactivateBlowParticles();
            // HideBullet runs by name at the end of the frame, making the bullet transparent and
            // zeroing its local position.
            StartCoroutine(Wait.CallMethodAtEndFrame("HideBullet", gameObject));
        }
           
    }
}
