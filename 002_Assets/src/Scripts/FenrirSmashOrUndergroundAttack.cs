/*
 * Recurring event that picks Fenrir's attack from the hero's position. When the hero's height lies
 * in the underground interval, a left or right tunnel shock is chosen by horizontal zone.
 * Otherwise the gates close and a left, middle or right smash is triggered, grouping five
 * horizontal zones into three. Each branch sets its own successor delay. HitHeroWithHand marks the
 * hero's zones as animator bools, which AttackHero clears before each smash.
 */
using myClasses;

using UnityEngine;

using UnityEngine.UI;

public class FenrirSmashOrUndergroundAttack : RecurringEvent 
{
    public FenrirFight fenrirFight;

    public Intervall left;
    public Intervall middleLeft;
    public Intervall middle;
    public Intervall middleRight; 
    public Intervall right;
    
    public Intervall underground;
    public Intervall undergroundLeft;
    public Intervall undergroundRight;

    public Transform fenrirHandLeft;
    public Transform fenrirHandRight;

    public float delayForSuccessorIfSmash;
    public float delayForSuccessorIfUndergroundAttack;   
   
    /// <summary>
    /// Set when a smash begins.
    /// </summary>
    [HideInInspector]
    public bool executingHit;
    
    private HeroController heroController;
    /// <summary>
    /// Looks up the hero's controller on first use and caches it.
    /// </summary>
    private HeroController HeroContr
    {
        get
        {
            if (heroController == null)
            {
                heroController = World.hero.GetComponent<HeroController>();
            }
            
            return heroController;
        }
    }

    public override void OnTriggerEvent()
    {
		AttackHero();
    }

    public void HitHeroWithHand()
    {
		float heroX = HeroContr.transform.position.x;
        // Zones are checked independently, so overlapping intervals set several bools.
        if(left.ContainsHorizontally(heroX))
            fenrirFight.SetFenrirBoolTrue("hero_is_left");
        if(middleLeft.ContainsHorizontally(heroX))
            fenrirFight.SetFenrirBoolTrue("hero_is_middle_left");
        if(middle.ContainsHorizontally(heroX))
            fenrirFight.SetFenrirBoolTrue("hero_is_middle");
        if(middleRight.ContainsHorizontally(heroX))
            fenrirFight.SetFenrirBoolTrue("hero_is_middle_right");
        if(right.ContainsHorizontally(heroX))
            fenrirFight.SetFenrirBoolTrue("hero_is_right");
    }

    public void AttackHero()
    {            
		float heroX = HeroContr.transform.position.x;
        float heroY = HeroContr.transform.position.y;

        // If the hero is in neither underground side zone, no tunnel trigger fires, but the
        // underground delay still applies.
        if (underground.ContainsVertically(heroY))
        {
            if (undergroundLeft.ContainsHorizontally(heroX))
            {
                fenrirFight.SetFenrirTrigger("tunnelshockLeft");
            }
            if (undergroundRight.ContainsHorizontally(heroX))
            {
                fenrirFight.SetFenrirTrigger("tunnelshockRight");
            }

            successor.delay = delayForSuccessorIfUndergroundAttack;
        }
        else
        {
            fenrirFight.CloseGates();

            executingHit = true;

            fenrirFight.SetFenrirBoolFalse("hero_is_left");
            fenrirFight.SetFenrirBoolFalse("hero_is_middle_left");
            fenrirFight.SetFenrirBoolFalse("hero_is_middle");
            fenrirFight.SetFenrirBoolFalse("hero_is_middle_right");
            fenrirFight.SetFenrirBoolFalse("hero_is_right");

            // Left and middle-left both lead to attackLeft, and middle-right and right both lead
            // to attackRight.
            if (left.ContainsHorizontally(heroX) || middleLeft.ContainsHorizontally(heroX))
            {
                fenrirFight.SetFenrirTrigger("attackLeft");
            }

            if (middle.ContainsHorizontally(heroX))
            {
                fenrirFight.SetFenrirTrigger("attackMiddle");
            }

            if (middleRight.ContainsHorizontally(heroX) || right.ContainsHorizontally(heroX))
            {
                fenrirFight.SetFenrirTrigger("attackRight");
            }

            successor.delay = delayForSuccessorIfSmash;
        }
    }
}
