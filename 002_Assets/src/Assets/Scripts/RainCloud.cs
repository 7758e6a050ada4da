/*
 * Lifts a rain cloud and runs a full-screen rain effect beside it. Start spawns the rain prefab,
 * lets a coroutine fetch its particle component, and schedules StartMoveCloud after 1.2 s and
 * InitiateFullScreenRain after 1 s through myClasses.Wait.CallMethod. Update then either eases the
 * cloud toward a tagged target or accelerates it up and brakes it. Meanwhile the rain's
 * particleMask is lowered from the full particle count to zero and afterwards set from the hero's
 * horizontal distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainCloud : MonoBehaviour
{

    Transform myTransform;

    Vector3 startPosition;

    float cloudMaxHeight;

    bool moveCloud;

    float speed;
    int maxSpeed;

    float acceleration;

    public GameObject fullScreenRainPrefab;

    public GameObject groundRainDrops;

    ParticlePlayground.PlaygroundParticlesC fullScreenRainParticles;
    int fullScreenRainParticlesInitialCount;

    bool startFullScreenRain;
    bool rainInitiated;

    /// <summary>
    /// Start overwrites any Inspector values with 15 and 50, so the band used by
    /// DistanceToHeroParticleCount runs from 15 to 65.
    /// </summary>
    public int distanceForRainStop;
    public int rangeForRainStop;


    Transform heroTransform;

    /// <summary>
    /// Set only when an object tagged rain_cloud_position exists at Start; while set, Update uses
    /// LerpCloud instead of MoveCloud.
    /// </summary>
    Transform cloudFinalPositiontransform;

    Vector2 lerpSpeed;

    void Start()
    {
        myTransform = transform;

        startPosition = myTransform.position;

        cloudMaxHeight = 7f;

        acceleration = 5f;

        speed = 0;
        maxSpeed = 10;
        moveCloud = false;


        StartCoroutine(myClasses.Wait.CallMethod(1.2f, "StartMoveCloud", gameObject));

        InstantiateFullScreenRain();
        startFullScreenRain = false;
        rainInitiated = false;
        // StartFullScreenRain reads fullScreenRainParticles, which the coroutine assigns only
        // after the first frame ends, so this flag must not be raised before then.
        StartCoroutine(myClasses.Wait.CallMethod(1f, "InitiateFullScreenRain", gameObject));

        distanceForRainStop = 15;
        rangeForRainStop = 50;

        GetCloudFinalPositiontransform();
        lerpSpeed = Vector2.zero;
    }

    void Update()
    {

        if (moveCloud)
        {
            if (cloudFinalPositiontransform)
            {
                LerpCloud();
            }
            else
            {
                // From rest at 5 units/s², the cloud passes the 7-unit height after about 1.7 s at
                // about 8.4 units/s; braking at the same rate carries it roughly 7 units more
                // before it stops.
                if (!RainHeightReached())
                {
                    MoveCloud(1);
                }
                else
                {
                    MoveCloud(-1);
                }
            }
        }


        if (startFullScreenRain)
        {
            StartFullScreenRain();
        }
        else if (rainInitiated)
        {
            GetHero();
            if (heroTransform)
            {
                DistanceToHeroParticleCount();
            }
        }
    }

    void GetHero()
    {
        if (World.hero && heroTransform == null)
        {
            heroTransform = World.hero.transform;
        }
    }

    void InstantiateGroundRainDrops()
    {
        if (GameObject.FindGameObjectWithTag("ground_rain_drops"))
        {
            // The next statement reaches the new object through the list's last index, so it must
            // directly follow this Add.
            World.additionalGameObjects.Add(Instantiate(groundRainDrops, GameObject.FindGameObjectWithTag("ground_rain_drops").transform.position, Quaternion.identity));
            World.additionalGameObjects[World.additionalGameObjects.Count - 1].transform.parent = FindObjectOfType<World>().spawnParent;
        }
    }

    IEnumerator InitializeFullScreenRainParticles(GameObject fullScreenRain)
    {
        yield return new WaitForEndOfFrame();
        fullScreenRainParticles = fullScreenRain.GetComponentInChildren<ParticlePlayground.PlaygroundParticlesC>();
        fullScreenRainParticlesInitialCount = fullScreenRainParticles.particleCount;
        fullScreenRainParticles.particleMask = fullScreenRainParticlesInitialCount;
        yield return new WaitForSeconds(0.7f);
    }

    void InstantiateFullScreenRain()
    {
        Vector3 position = new Vector3(-230f, 200f, 0f);
        GameObject fullScreenRain = Instantiate(fullScreenRainPrefab, position, Quaternion.identity);
        World.additionalGameObjects.Add(fullScreenRain);
        StartCoroutine(InitializeFullScreenRainParticles(fullScreenRain));
    }

    void GetCloudFinalPositiontransform()
    {
        GameObject cloudFinalPosition = GameObject.FindGameObjectWithTag("rain_cloud_position");
        if (cloudFinalPosition)
        {
            cloudFinalPositiontransform = cloudFinalPosition.transform;
        }
    }

    void StartMoveCloud()
    {
        moveCloud = true;
    }

    void InitiateFullScreenRain()
    {
        startFullScreenRain = true;
    }

    bool RainHeightReached()
    {
        return (myTransform.position.y - startPosition.y >= cloudMaxHeight);
    }

    void LerpCloud()
    {
        Vector3 lerpPosition = myTransform.position;

        lerpSpeed.y += Time.deltaTime;
        lerpSpeed.x += Time.deltaTime * lerpSpeed.y;

        lerpPosition.x = Mathf.Lerp(lerpPosition.x, cloudFinalPositiontransform.position.x, lerpSpeed.x * Time.deltaTime);
        lerpPosition.y = Mathf.Lerp(lerpPosition.y, cloudFinalPositiontransform.position.y, lerpSpeed.y * Time.deltaTime);

        myTransform.position = lerpPosition;


        // Only the horizontal gap ends the move; the cloud is then snapped fully onto the target,
        // y included, and the target is untagged so a later search for rain_cloud_position no
        // longer finds it.
        if (Mathf.Abs(cloudFinalPositiontransform.position.x - lerpPosition.x) < 0.01f)
        {
            moveCloud = false;
            myTransform.position = cloudFinalPositiontransform.position;
            cloudFinalPositiontransform.tag = "Untagged";
        }
    }

    void MoveCloud(int direction)
    {
        // Speed changes by 5 units/s² in the given direction and is capped at ±10; once braking
        // makes it negative, movement ends and speed resets to 0.
        speed = Mathf.Clamp(speed + (acceleration * direction * Time.deltaTime), -maxSpeed, maxSpeed);

        if (speed < 0)
        {
            moveCloud = false;
            speed = 0;
        }

        Vector3 position = myTransform.position;
        position.y += speed * Time.deltaTime;
        myTransform.position = position;
    }

    void StartFullScreenRain()
    {
        float count = fullScreenRainParticles.particleMask;

        // Lowers the mask by 500 per second, clamped between 0 and the initial count; with 2000
        // particles it reaches 0 after 4 s.
        count = Mathf.Clamp(count - (Time.deltaTime * 500f), 0, fullScreenRainParticlesInitialCount);

        fullScreenRainParticles.particleMask = (int)count;

        if (fullScreenRainParticles.particleMask == 0)
        {
            startFullScreenRain = false;
            rainInitiated = true;
        }
    }

    float HorizontalDistanceToHero()
    {
        // Distance from the hero to a point 15 units left of the cloud: a hero at cloud x minus 15
        // gives 0.
        return Mathf.Abs((heroTransform.position.x - myTransform.position.x + 15));
    }

    void DistanceToHeroParticleCount()
    {
        float lerpPosition = Mathf.Clamp(MyFormulas.MyMath.MinMaxInterpolation(distanceForRainStop, distanceForRainStop + rangeForRainStop, 0f, 1f, HorizontalDistanceToHero()), 0f, 1f);


        float count = fullScreenRainParticles.particleMask;

        // The clamped 0..1 value picks the mask between 0 and the full count; at 0.5 with 2000
        // particles the mask is 1000.
        count = Mathf.Lerp(0, fullScreenRainParticlesInitialCount, lerpPosition);

        fullScreenRainParticles.particleMask = (int)count;
    }
}
