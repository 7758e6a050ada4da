/*
 * Spawns healing feathers on a fixed period after SwitchOn. Each feather enters on a coin-chosen
 * side, starts its exit animation at half the period and is destroyed at 90 % of it, so it is gone
 * before the next appears. Its circle collider is published through WordCraft.healingFeather, and
 * the clone is listed with World's destroy-on-death objects.
 */
using UnityEngine;
using myClasses;


public class HealingFeathers : MonoBehaviour
{
    public FenrirFight fenrirFight;
    public float period;
    public GameObject featherPrefab;
    GameObject featherClone;
    public Transform spawnLeftPosition;
    public Transform spawnRightPosition;

    public void SwitchOn()
    {
        // The first feather appears after one period. Example: period 10 gives entry at 10 s, exit
        // at 15 s, destruction at 19 s and the next entry at 20 s.
        InvokeRepeating("TriggerNextFeather", period, period);
    }

    public void SwitchOff()
    {
        CancelInvoke("TriggerNextFeather");
    }

    void TriggerNextFeather()
    {
        EnterFeather();
        Invoke("ExitFeather", period*0.5f);
        Invoke("DeleteFeather", period * 0.90f);
    }

    void EnterFeather()
    {
        featherClone = Instantiate(featherPrefab);
        World.destroyOnDeathAdditionalGameObjects.Add(featherClone);

        // The collider sits three named levels down, and each child must exist in the prefab.
        CircleCollider2D collider = featherClone
                                        .transform.FindChild("healing_feather_animation")
                                        .FindChild("Wordcraft_Sonar_Gold")
                                        .FindChild("Wordcraft_Sonar_animation")
                                        .GetComponent<CircleCollider2D>();

        WordCraft.healingFeather = collider;

        // True spawns at the left point mirrored horizontally, and false spawns at the right point
        // unmirrored.
        bool imColoRight = myClasses.MyRandom.TossACoin();
        if (imColoRight)
        {
            featherClone.transform.position = spawnLeftPosition.position;
            Vector3 scale = featherClone.transform.localScale;
            featherClone.transform.localScale = new Vector2(-scale.x, scale.y);
        }
        else
        {
            featherClone.transform.position = spawnRightPosition.position;

        }
    }

    void ExitFeather()
    {
        Animator animator = featherClone.GetComponentInChildren<Animator>();
        animator.SetTrigger("exit");
    }

    void DeleteFeather()
    {
        World.destroyOnDeathAdditionalGameObjects.Remove(featherClone);
        Destroy(featherClone);
    }
}
