/*
 * Reacts to words applied to a shooting enemy. Targeting words redirect Shoot to the word's center
 * letter. Fault words set the animator bool that has the word's own name and report an error to
 * Shoot. Hiding words toggle Shoot's ignore flag.
 */
using UnityEngine;

public class Assets_Shoot : Assets
{
    public Shoot shootScript;

    void PassTransformToShoot(bool condition, Transform newTarget)
    {
        // Activation aims at the given letter and fires one shot. Deactivation aims back at the
        // hero, but only while World.hero exists.
        if (condition)
        {
            shootScript.ReplaceTargetWith(newTarget);
            shootScript.munitionScript.OneShotOut(true);
        }
        else if (World.hero)
        {
            shootScript.ReplaceTargetWith(World.hero.transform);
        }
    }

    void GoToState(string wordCraft, bool condition)
    {
        myAnimator.SetBool(wordCraft, condition);
        shootScript.Error(condition);
    }

    public override void ActivateAsset(bool condition, string wordCraft, Transform wcCenterLetter)
    {
        // The achievement check runs for every word, including ones the switch ignores.
        CheckAchivement(wordCraft);
        switch (wordCraft)
        {
            case "prey":
            case "mark":
            case "target":
                PassTransformToShoot(condition, wcCenterLetter);
                TypomanAchievement.UnlockTarget();
                break;
            case "error":
            case "irritate":
            case "distract":
            case "glitch":
            case "failure":
            case "jam":
            case "stall":
            case "disable":
            case "damage":
                GoToState(wordCraft, condition);
                break;
            case "ignore":
            case "stealth":
            case "evade":
            case "hide":
            case "avoid":
                shootScript.ignore = condition;
                break;
            case "deactivate":
                GoToState(wordCraft, condition);
                break;
            default:
                break;
        }
    }
}
