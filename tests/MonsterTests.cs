/*
 * Builds monsters by hand from components and child objects, spawns them in a level started
 * through the menu, and checks their states, animator flags and effects on the hero. Level sets up
 * the menu, the chapter scene, the mobile HUD and the World, and can fill segment 1's spawn list.
 * It returns the hero once his assembling event is sent. Animation events that clips would fire
 * are sent with SendMessage where each test needs them, so the waits around them decide what state
 * is reached. Hate and Fear are built on an inactive root that is activated only after every
 * reference is wired; other prefabs come from HostAssets.NewPrefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static LevelScene;

// The monsters Fear, Hate, Lie, Doom and Propaganda, in a level started from the menu.
public class MonsterTests : GameTest
{
    // Fear chases the hero, its tail stings him (knocked out, intoxicated, the sting effect), a second sting kills
    [Fact]
    public void FearChasesStingsAndKillsOnTheSecondSting()
    {
        // Hero at x = 0, Fear 12 units to his right.
        HeroController hero = Level(0);
        Fear fear = FearMonster(new Vector3(12, 1, 0));
        GameObject fearSprites = fear.transform.GetChild(0).gameObject;

        Engine.RunSeconds(1.5f);
        // In 1.5 seconds the Fear has to cover more than 2.5 units toward the hero.
        Assert.True(fear.transform.position.x < 9.5f, "fear chased the hero: x = " + fear.transform.position.x);
        Assert.Equal(FearTail.StingState.PREPARE_ATTACK, fear.fearTail.CurrentStingState);
        Assert.True(fearSprites.GetComponent<Animator>().GetBool("attack"));

        fearSprites.SendMessage("StingAttack");             // the attack clip's animation event
        Engine.RunSeconds(0.6f);
        Assert.Equal(FearTail.StingState.INTOXICATE_HERO, fear.fearTail.CurrentStingState);
        // The first sting knocks the hero out and intoxicates him, but does not kill him.
        Assert.True(hero.isIntoxicated && hero.stinging);
        Assert.True(hero.animator.GetBool("hero_fear_sting_front") || hero.animator.GetBool("hero_fear_sting_back"));
        Assert.Equal(1, Camera.main.GetComponent<MainCamera>().stingEffect);

        Engine.RunSeconds(3f);                              // the hero recovers, the tail returns and prepares again
        Assert.Equal(FearTail.StingState.PREPARE_ATTACK, fear.fearTail.CurrentStingState);
        Assert.False(hero.stinging);
        // After recovering, the hero is neither stung nor dead, so only a second sting can kill.
        Assert.False(HeroController.heroDied);

        fearSprites.SendMessage("StingAttack");
        // The second sting, 1.2 seconds later, ends in KILLING_COMPLETE with the hero swallowed
        // and unable to move.
        Engine.RunSeconds(1.2f);
        Assert.Equal(FearTail.StingState.KILLING_COMPLETE, fear.fearTail.CurrentStingState);
        Assert.True(HeroController.heroDied);
        Assert.True(hero.heroSwallowed && hero.blockMovent);
        Assert.True(hero.animator.GetBool("fear_death"));
        Assert.Empty(Engine.Exceptions);
    }

    // a crafted golden word's light drives the Fear back (repell, moving away from the hero)
    [Fact]
    public void GoldenLightDrivesTheFearBack()
    {
        string word = "love";
        // Hero at −10, well away from the word. The letters l, o, v, e lie at x = 4, 5.1, 6.2 and
        // 7.3, so the crafted word spans 4 to 7.3.
        Level(-10, word.Select(c => LetterPrefab(c.ToString(), 1f)).ToArray(), word.Select((c, i) => new Vector3(4 + i * 1.1f, 0.05f, 0)).ToArray());
        Engine.RunSeconds(2f);
        Assert.True(WordCraft.GoldenLightIntersectsWithPoint(new Vector2(5.6f, 1)));   // the golden word's light is placed
        // The Fear is spawned only after the light is placed, at x = 14, right of the word's
        // light.
        Fear fear = FearMonster(new Vector3(14, 1, 0));
        bool repelled = false;
        // Runs at most 240 frames and stops at the first frame in which the Fear moves right, away
        // from the hero.
        for (int i = 0; i < 240 && !repelled; i++)
        {
            Engine.RunFrames(1);
            repelled = fear.GetComponent<Rigidbody2D>().velocity.x > 0;
        }
        Assert.True(repelled, "the fear was driven back");
        Assert.True(fear.transform.GetChild(0).GetComponent<Animator>().GetBool("repell"));
        // While repelled, its x velocity equals moveOutOfGoldenSonarSpeed exactly.
        Assert.Equal(fear.moveOutOfGoldenSonarSpeed, fear.GetComponent<Rigidbody2D>().velocity.x);
        // The light reaches past 7.3, so the Fear must stay beyond x = 8.
        Assert.True(fear.transform.position.x > 8f, "kept out of the light: x = " + fear.transform.position.x);
        Assert.Empty(Engine.Exceptions);
    }

    // FearEffectTrigger: the hero entering it is intoxicated and the sting effect starts
    [Fact]
    public void FearEffectTriggerIntoxicatesTheHero()
    {
        HeroController hero = Level(0);
        // A 2 by 4 trigger at the origin overlaps the hero at x = 0. Five frames give the physics
        // time to report the entry.
        GameObject trigger = Make("fear effect", typeof(BoxCollider2D), typeof(FearEffectTrigger));
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(2, 4);
        Engine.RunFrames(5);
        Assert.True(hero.isIntoxicated);
        Assert.Equal(1, Camera.main.GetComponent<MainCamera>().stingEffect);
        Assert.Empty(Engine.Exceptions);
    }

    // StopFearMonster: the Fear running into the barrier backs away at the barrier's speed and plays its trigger
    [Fact]
    public void StopFearMonsterDrivesTheFearBack()
    {
        Level(0);
        Fear fear = FearMonster(new Vector3(12, 1, 0));
        // A 1 wide, 6 high barrier at x = 10 stands between the Fear at 12 and the hero at 0, so
        // the Fear runs into it while chasing.
        GameObject barrier = Make("barrier", typeof(BoxCollider2D));
        barrier.GetComponent<BoxCollider2D>().isTrigger = true;
        barrier.GetComponent<BoxCollider2D>().size = new Vector2(1, 6);
        barrier.transform.position = new Vector3(10, 2, 0);
        StopFearMonster stop = barrier.AddComponent<StopFearMonster>();
        stop.backAwaySpeed = 6;
        stop.animationTrigger = "stopped";

        Engine.RunSeconds(1f);
        Assert.True(fear.enteredBarrier);
        Assert.Equal(Fear.MoveState.MOVE_AWAY_FROM_HERO, fear.moveState);
        // The velocity matches the barrier's backAwaySpeed of 6 and points away from the hero.
        Assert.Equal(6f, fear.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(fear.transform.GetChild(0).GetComponent<Animator>().GetBool("stopped"));
        Assert.Empty(Engine.Exceptions);
    }

    // Activate starts the Hate; it walks toward the hero and kills him (rips his head)
    [Fact]
    public void HateActivatedWalksToTheHeroAndKillsHim()
    {
        HeroController hero = Level(0);
        HateMonster hate = Hate(new Vector3(8, 1, 0));
        Engine.RunSeconds(0.5f);
        // The precision argument 2 compares to two decimal places, so an idle Hate has not moved
        // from x = 8.
        Assert.Equal(8f, hate.transform.position.x, 2);        // not active yet: it idles
        Assert.Equal(HateMonster.HateStates.idle, hate.hateState);

        hate.gameObject.SendMessage("Activate");
        Engine.RunSeconds(1f);
        Assert.True(hate.transform.position.x < 7f, "hate walked: x = " + hate.transform.position.x);
        Assert.Equal(HateMonster.HateStates.walk, hate.hateState);
        Assert.True(hate.transform.GetChild(0).GetComponent<Animator>().GetBool("walk"));

        // Two more seconds bring it to the hero. The rip_head trigger in front then starts the
        // kill.
        Engine.RunSeconds(2f);
        Assert.True(hate.rippingHerosHead);
        Assert.True(HeroController.heroDied);
        Assert.True(hate.IsKillingHero());
        Assert.True(hate.transform.GetChild(0).GetComponent<Animator>().GetBool("kill_hero"));
        // The hero is held at animationHero, 1.2 units left of and 1 below the Hate's root.
        Assert.Equal(hate.animationHero.position.x, hero.transform.position.x, 2);
        Assert.Empty(Engine.Exceptions);
    }

    // a stone falling on the active Hate crushes it: stopped, its colliders off, the crush animation, the script disabled
    [Fact]
    public void HateIsCrushedByAStone()
    {
        // Hero at −30, so the active Hate cannot reach him within the test.
        Level(-30);
        HateMonster hate = Hate(new Vector3(8, 1, 0));
        Engine.RunFrames(1);
        hate.gameObject.SendMessage("Activate");
        Engine.RunSeconds(0.3f);
        GameObject stone = Make("stone", typeof(Rigidbody2D), typeof(BoxCollider2D));
        stone.tag = "stone_death";
        // The stone falls 1.6 units from above the Hate onto the crush trigger at local y = 1.
        stone.transform.position = hate.transform.position + new Vector3(0, 1.6f, 0);
        Engine.RunSeconds(1f);
        Assert.True(hate.hateCrushed);
        Assert.False(hate.enabled);
        Assert.True(hate.thisRigidbody.isKinematic);
        Assert.False(hate.GetComponent<BoxCollider2D>().enabled);
        Assert.True(hate.transform.GetChild(0).GetComponent<Animator>().GetBool("crush"));
        Assert.Empty(Engine.Exceptions);
    }

    // the hero falling on the Hate's head bounces off (Mario jump) and the Hate plays its head-bump reaction
    [Fact]
    public void HeroBouncingOnHatesHeadMakesItReact()
    {
        // Hero placed at (8, 4), right above the Hate at (8, 1), so he falls onto the head trigger
        // at local y = 1.2.
        HeroController hero = Level(8);
        hero.transform.position = new Vector3(8, 4, 0);
        HateMonster hate = Hate(new Vector3(8, 1, 0));
        Engine.RunFrames(1);
        hate.gameObject.SendMessage("Activate");
        Engine.RunSeconds(0.6f);
        Assert.Equal(HateMonster.HateStates.headBump, hate.hateState);
        Assert.True(hate.transform.GetChild(0).GetComponent<Animator>().GetBool("jumped_on"));
        Assert.True(hero.marioJump);
        Assert.False(HeroController.heroDied);
        Assert.Empty(Engine.Exceptions);
    }

    // something tagged hate_rage in the Hate's way makes it rage (aggro) and stop
    [Fact]
    public void HateRagesAtAHateRageObject()
    {
        // Hero at −30, out of reach, so only the rage object stops the Hate.
        Level(-30);
        HateMonster hate = Hate(new Vector3(8, 1, 0));
        GameObject rage = Make("rage", typeof(BoxCollider2D));
        rage.tag = "hate_rage";
        // Layer 9 is one of the two layers in the Hate's physicsMask.
        rage.layer = 9;
        rage.GetComponent<BoxCollider2D>().isTrigger = true;
        // At x = 5, the object lies on the Hate's path from 8 toward the hero.
        rage.transform.position = new Vector3(5, 1, 0);
        Engine.RunFrames(1);
        hate.gameObject.SendMessage("Activate");
        Engine.RunSeconds(2f);
        Assert.Equal(HateMonster.HateStates.agroRage, hate.hateState);
        Assert.True(hate.transform.GetChild(0).GetComponent<Animator>().GetBool("aggro"));
        // Over the next half second its x stays equal to three places, so the raging Hate does not
        // move.
        float x = hate.transform.position.x;
        Engine.RunSeconds(0.5f);
        Assert.Equal(x, hate.transform.position.x, 3);
        Assert.Empty(Engine.Exceptions);
    }


    // a golden word's light that reaches the Hate before its sonar has seen the word drives it back (repelling)
    [Fact]
    public void GoldenLightDrivesTheHateBack()
    {
        string word = "love";
        Level(-10, word.Select(c => LetterPrefab(c.ToString(), 1f)).ToArray(), word.Select((c, i) => new Vector3(4 + i * 1.1f, 0.05f, 0)).ToArray());
        Engine.RunSeconds(2f);
        // The Hate at x = 6 stands inside the word's span of 4 to 7.3, so the light reaches it.
        HateMonster hate = Hate(new Vector3(6, 1, 0));
        Engine.RunFrames(1);
        hate.gameObject.SendMessage("Activate");
        Engine.RunSeconds(0.5f);
        Assert.True(hate.transform.GetChild(0).GetComponent<Animator>().GetBool("repell"));
        // Pushed out past x = 7.
        Assert.True(hate.transform.position.x > 7f, "driven back: x = " + hate.transform.position.x);
        Assert.Empty(Engine.Exceptions);
    }
    // the Hate prefab: body, sprites (animator, animation events), the reaction triggers and where the hero is held
    static HateMonster Hate(Vector3 position)
    {
        // The root stays inactive while components and children are added, so HateMonster wakes
        // only at SetActive(true), with every field set.
        GameObject root = new GameObject("Hate");
        root.SetActive(false);
        root.tag = "monster";
        root.transform.position = position;
        root.AddComponent<Rigidbody2D>();
        root.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2);
        root.AddComponent<InkularityCheck>();
        HateMonster hate = root.AddComponent<HateMonster>();
        // Bits 9 and 10 give the mask 1536.
        hate.physicsMask = (1 << 9) | (1 << 10);
        // The sprites child is added first, which makes it child 0, the one the tests read the
        // Animator from.
        Child(root, "sprites", Vector3.zero, typeof(Animator), typeof(HateMonsterEvents)).GetComponent<HateMonsterEvents>().hateMonsterScript = hate;
        hate.animationHero = Child(root, "animation hero", new Vector3(-1.2f, -1, 0)).transform;
        GameObject reactions = Child(root, "Reaction_Triggers", Vector3.zero);
        // rip_head in front of the Hate, head on its top and crush just below it. Each forwards
        // its type string to the Hate.
        ReactionTrigger(reactions, hate, "rip_head", new Vector3(-1.2f, 0, 0), new Vector2(1, 2));
        ReactionTrigger(reactions, hate, "head", new Vector3(0, 1.2f, 0), new Vector2(1.2f, 0.4f));
        ReactionTrigger(reactions, hate, "crush", new Vector3(0, 1, 0), new Vector2(1.4f, 0.6f));
        root.SetActive(true);
        return hate;
    }

    /// <summary>
    /// Builds one trigger child of the given size and tags it with a type that
    /// HateMonsterReactionTriggers reports to the Hate.
    /// </summary>
    static void ReactionTrigger(GameObject parent, HateMonster hate, string type, Vector3 localPosition, Vector2 size)
    {
        GameObject trigger = Child(parent, type, localPosition, typeof(BoxCollider2D));
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        trigger.GetComponent<BoxCollider2D>().size = size;
        HateMonsterReactionTriggers reaction = trigger.AddComponent<HateMonsterReactionTriggers>();
        reaction.triggerType = type;
        reaction.hateMonsterScript = hate;
    }

    // the hero entering the Doom's ActivationTrigger configures (ConfigureDoom) and activates it: it falls in,
    // lands, and after its landing clip's events walks to the hero and kills him
    [Fact]
    public void DoomActivatedByItsTriggerLandsWalksAndKillsTheHero()
    {
        // The Doom spawns at (14, 12) and falls in. Its activation trigger sits at (0, 1), where
        // the hero stands, so he is inside it from the start.
        HeroController hero = Level(0, new[] { DoomPrefab(), DoomTriggerPrefab() }, new[] { new Vector3(14, 12, 0), new Vector3(0, 1, 0) });
        // spawnObjects follows the prefab order, so index 0 is the Doom.
        DoomMonster doom = World.Instance.spawnObjects[0].GetComponent<DoomMonster>();
        Engine.RunSeconds(1.5f);
        Assert.True(doom.knockoutHero);                         // configured by the trigger's DoomConfiguration
        // doomIndex 2 and landing index 1 come from the DoomConfiguration on the trigger.
        Assert.Equal(2, doom.doomIndex);
        Assert.Equal(1, doom.animator.GetInteger("doom_landing_index"));
        Assert.False(doom.doomIsFalling);                       // fell in and landed
        // It has landed at y ≈ 0, with the precision 1 allowing a tenth.
        Assert.Equal(0f, doom.transform.position.y, 1);
        Assert.True(doom.animator.GetBool("doom_landing"));

        doom.SendMessage("ActivateLookAtHero");                 // the landing clip's animation events
        doom.SendMessage("ActivateWalk");
        Engine.RunSeconds(0.5f);
        Assert.True(doom.walk);
        Assert.True(doom.transform.position.x < 13f, "doom walked: x = " + doom.transform.position.x);

        Engine.RunSeconds(2f);
        Assert.True(HeroController.heroDied);
        Assert.True(doom.IsKillingHero());
        Assert.True(doom.animator.GetBool("destroy_hero"));
        Assert.True(hero.blockMovent);
        // The killed hero is moved to cinematicHero, 1.85 units left of the Doom.
        Assert.Equal(doom.cinematicHero.position.x, hero.transform.position.x, 1);
        Assert.Empty(Engine.Exceptions);
    }

    // a hero not standing on the ground (here on a platform) within roar distance is roared to death
    [Fact]
    public void DoomRoarsTheHeroOffTheGroundToDeath()
    {
        // Same set-up as the kill test, but the hero stands on a platform.
        HeroController hero = Level(0, new[] { DoomPrefab(), DoomTriggerPrefab() }, new[] { new Vector3(14, 12, 0), new Vector3(0, 1, 0) });
        GameObject platform = Make("platform", typeof(BoxCollider2D));
        platform.tag = "platform";
        platform.layer = 9;
        // The 3 by 1 box centred at y = 0.5 has its top at y = 1, so the hero at 1.05 stands on it
        // and groundTag reads "platform".
        platform.transform.position = new Vector3(0, 0.5f, 0);
        platform.GetComponent<BoxCollider2D>().size = new Vector2(3, 1);
        hero.transform.position = new Vector3(0, 1.05f, 0);
        DoomMonster doom = World.Instance.spawnObjects[0].GetComponent<DoomMonster>();
        Engine.RunSeconds(1.5f);
        doom.SendMessage("ActivateLookAtHero");
        doom.SendMessage("ActivateWalk");
        Engine.RunSeconds(2f);
        Assert.Equal("platform", hero.groundTag);
        Assert.True(doom.animator.GetBool("roar_begin") && doom.animator.GetBool("roar"));
        Assert.True(HeroController.heroDied);
        Assert.True(doom.IsKillingHero());
        Assert.True(hero.animator.GetBool("doom_death"));
        // The roar kills from afar, so the Doom never walks closer than x = 6.
        Assert.True(doom.transform.position.x > 6f, "roared from afar: x = " + doom.transform.position.x);
        Assert.Empty(Engine.Exceptions);
    }

    // the Doom walking into its MonsterReactionSwitch markers: falls, jumps away, rams the wall (breaks it) when the
    // marker is on the side it faces; a ram marker set for the other side is ignored and it walks on
    [Theory]
    [InlineData(MonsterReactionSwitch.MonsterReaction.Doom_Fall, MonsterReactionSwitch.TriggerSide.Irelevant, "death_fall")]
    [InlineData(MonsterReactionSwitch.MonsterReaction.Doom_Jumpaway, MonsterReactionSwitch.TriggerSide.Irelevant, "jump_away")]
    [InlineData(MonsterReactionSwitch.MonsterReaction.Doom_Ram_Reaction, MonsterReactionSwitch.TriggerSide.left, "breakWall")]
    [InlineData(MonsterReactionSwitch.MonsterReaction.Doom_Ram_Reaction, MonsterReactionSwitch.TriggerSide.Right, null)]
    public void DoomFollowsItsReactionMarkers(MonsterReactionSwitch.MonsterReaction reaction, MonsterReactionSwitch.TriggerSide side, string animatorTrigger)
    {
        // The Doom lands at x = 10 and the hero with its trigger is at −20, so the Doom walks left
        // across the marker at x = 4.
        Level(-20, new[] { DoomPrefab(), DoomTriggerPrefab() }, new[] { new Vector3(10, 12, 0), new Vector3(-20, 1, 0) });
        DoomMonster doom = World.Instance.spawnObjects[0].GetComponent<DoomMonster>();
        GameObject marker = Make("marker", typeof(BoxCollider2D));
        marker.tag = "monster_reaction";
        // Layer 2, Ignore Raycast, as with the other triggers.
        marker.layer = 2;
        marker.transform.position = new Vector3(4, 2, 0);
        marker.GetComponent<BoxCollider2D>().isTrigger = true;
        marker.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 4);
        MonsterReactionSwitch markerSwitch = marker.AddComponent<MonsterReactionSwitch>();
        markerSwitch.monsterReaction = reaction;
        markerSwitch.triggerSide = side;
        // The Doom is given time to land before the walk events are sent.
        Engine.RunSeconds(1.5f);
        doom.SendMessage("ActivateLookAtHero");
        doom.SendMessage("ActivateWalk");
        Engine.RunSeconds(1.5f);

        // A null trigger is the right-side ram case. The Doom walks left and keeps walking past
        // the marker, without breaking a wall.
        if (animatorTrigger == null)
        {
            Assert.True(doom.walk);
            Assert.True(doom.transform.position.x < 2f, "walked past the marker: x = " + doom.transform.position.x);
            Assert.False(doom.animator.GetBool("breakWall"));
        }
        else
        {
            Assert.False(doom.walk);
            // Every handled reaction stops it at the marker, so it stays right of x = 3 with the
            // reaction's animator flag set.
            Assert.True(doom.transform.position.x > 3f, "stopped at the marker: x = " + doom.transform.position.x);
            Assert.True(doom.animator.GetBool(animatorTrigger));
        }
        Assert.Empty(Engine.Exceptions);
    }

    // the Doom prefab: body and ground colliders, a trigger, its eyes, where it holds the hero, its animation rig
    static GameObject DoomPrefab()
    {
        GameObject doom = HostAssets.NewPrefab("Doom_Monster");
        doom.tag = "monster";
        doom.layer = 11;
        // Kinematic, so the Doom's own script and not physics drives its motion.
        doom.AddComponent<Rigidbody2D>().isKinematic = true;
        // Two AudioSources are added. Which one DoomMonster uses for what is left to its code.
        doom.AddComponent<AudioSource>();
        doom.AddComponent<AudioSource>();
        BoxCollider2D body = doom.AddComponent<BoxCollider2D>();
        // The 3 by 5 body sits on the origin, shifted up by half its height, with the feet circle
        // below it.
        body.size = new Vector2(3, 5); body.offset = new Vector2(0, 2.5f);
        CircleCollider2D feet = doom.AddComponent<CircleCollider2D>();
        feet.radius = 1; feet.offset = new Vector2(0, 1);
        BoxCollider2D trigger = doom.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true; trigger.size = new Vector2(4, 4); trigger.offset = new Vector2(0, 2);
        DoomMonster script = doom.AddComponent<DoomMonster>();
        script.animator = doom.AddComponent<Animator>();
        // Body and feet are passed as bodyColliders; the 4 by 4 box is its only trigger.
        script.bodyColliders = new Collider2D[] { body, feet };
        script.triggers = new[] { trigger };
        // Layers 0 and 9, mask 513, are what the eyes test when looking at the hero.
        script.lookAtLayerMask = (1 << 0) | (1 << 9);
        script.eyes = Child(doom, "eyes", new Vector3(0, 4, 0)).transform;
        script.cinematicHero = Child(doom, "cinematic hero", new Vector3(-1.85f, 0, 0)).transform;
        // The scream-to-death point lies 8 units left of the Doom.
        script.screamToDeathPosition = Child(doom, "scream to death", new Vector3(-8, 0, 0)).transform;
        // The nested rig child holds the FallingCollider, which starts inactive.
        GameObject rig = Child(Child(doom, "Doom_Monster", Vector3.zero), "Doom_New_animation", Vector3.zero);
        Child(rig, "FallingCollider", Vector3.zero, typeof(BoxCollider2D)).SetActive(false);
        return doom;
    }

    // the Doom's activation trigger: the trigger spawned right after the Doom, with its DoomConfiguration
    static GameObject DoomTriggerPrefab()
    {
        GameObject trigger = HostAssets.NewPrefab("Doom_Trigger");
        trigger.layer = 2;                                          // Ignore Raycast
        BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(4, 4);
        ActivationTrigger activation = trigger.AddComponent<ActivationTrigger>();
        activation.assetType = ActivationTrigger.AssetType.Doom;
        DoomConfiguration config = trigger.AddComponent<DoomConfiguration>();
        // Read by the Doom when the trigger configures it: index 2, landing animation 1, knock-out
        // and walk after landing on.
        config.doomIndex = 2;
        config.landingIndex = 1;
        config.knockoutHero = true;
        config.walkAfterLanding = true;
        return trigger;
    }

    // the Propaganda's ActivationTrigger starts its music and knocks the hero back; once built up
    // (animation event), the hero entering its blow zone is blown back
    [Fact]
    public void PropagandaBlowsTheHeroBack()
    {
        // Propaganda at x = 14; its activation trigger at x = 0 on the hero.
        HeroController hero = Level(0, new[] { PropagandaPrefab(), PropagandaTriggerPrefab() }, new[] { new Vector3(14, 0, 0), new Vector3(0, 1, 0) });
        Propaganda propaganda = World.Instance.spawnObjects[0].GetComponent<Propaganda>();
        Engine.RunFrames(2);
        Assert.True(propaganda.audioScript.audioSources.All(a => a.isPlaying));    // its music started by the trigger
        Assert.True(hero.animator.GetBool("knock_back_front"));
        Engine.RunSeconds(1.5f);
        // After 1.5 seconds the first music source has reached volume 1.
        Assert.Equal(1f, propaganda.audioScript.audioSources[0].volume);

        PropagandaTrigger blowZone = propaganda.GetComponentInChildren<PropagandaTrigger>();
        blowZone.SendMessage("BuildUpReady");                  // the build-up clip's animation event
        float x = hero.transform.position.x;
        // The blow zone is centred 8 units left of the Propaganda at 14, at x = 6. Being 6 wide,
        // it spans 3 to 9, so x = 4 is inside.
        hero.transform.position = new Vector3(4, 0.05f, 0);     // the hero walks into the blow zone
        Engine.RunSeconds(1f);
        Assert.True(propaganda.blowHeroAway);
        Assert.True(hero.animator.GetBool("tumble"));
        // The hero is pushed left faster than 4 units per second and ends left of 3, out of the
        // zone.
        Assert.True(hero.thisRigidBody.velocity.x < -4f, "blown back: v = " + hero.thisRigidBody.velocity);
        Assert.True(hero.transform.position.x < 3f, "blown back: x = " + hero.transform.position.x);
        Assert.Empty(Engine.Exceptions);
    }

    // three bullets shot into its trumpets defeat the Propaganda; its defeat clip spawns a Lie in its place
    [Fact]
    public void ThreeTrumpetHitsDefeatThePropagandaAndSpawnALie()
    {
        // Hero at −10 and no spawns; the Propaganda is instantiated directly, so its activation
        // trigger plays no part.
        Level(-10);
        GameObject propagandaObject = UnityEngine.Object.Instantiate(PropagandaPrefab(), new Vector3(14, 0, 0), Quaternion.identity) as GameObject;
        Propaganda propaganda = propagandaObject.GetComponent<Propaganda>();
        Munition[] guns = propaganda.GetComponentsInChildren<PropagandaTrumpetTriggers>()
            .Select(t => Gun(t.transform.position - new Vector3(0, 3, 0))).ToArray();
        Engine.RunFrames(2);

        // Guns fire one at a time. At velocity 15 a bullet covers the 3 units in 0.2 seconds, well
        // within the 0.6 second wait.
        foreach (Munition gun in guns)
        {
            gun.Shoot();                                       // the gun's shoot animation event
            Engine.RunSeconds(0.6f);
        }
        Assert.Equal(3, propaganda.myAnimator.GetInteger("hit_count"));
        Assert.True(propaganda.myAnimator.GetBool("hit"));
        // Each hit trumpet is moved to layer 9 and its collider is no longer a trigger.
        Assert.True(propaganda.GetComponentsInChildren<PropagandaTrumpetTriggers>().All(t => t.gameObject.layer == 9 && !t.GetComponent<Collider2D>().isTrigger));

        PropagandaTrigger trigger = propaganda.GetComponentInChildren<PropagandaTrigger>();
        trigger.SendMessage("SwitchLieDummy");                 // the defeat clip's animation event
        Engine.RunFrames(3);
        Lie lie = UnityEngine.Object.FindObjectOfType<Lie>();
        Assert.NotNull(lie);
        // x = 13 is the Propaganda's 14 plus the lie-position child's offset of −1.
        Assert.Equal(13f, lie.transform.position.x, 1);                  // where the Propaganda stood
        Assert.True(lie.forceWalkWithHeroDistance || lie.forceWalk);
        // The Lie is listed among the extra objects that go away when the hero dies.
        Assert.Contains(lie.gameObject, World.destroyOnDeathAdditionalGameObjects);
        Assert.False(propaganda.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    // the Propaganda prefab: its animator, music, the blow zone (PropagandaTrigger) and three trumpets
    static GameObject PropagandaPrefab()
    {
        GameObject root = HostAssets.NewPrefab("Propaganda");
        root.AddComponent<Animator>();
        Propaganda propaganda = root.AddComponent<Propaganda>();
        propaganda.audioScript = root.AddComponent<Audio>();
        propaganda.audioScript.audioSources = new[] { root.AddComponent<AudioSource>(), root.AddComponent<AudioSource>(), root.AddComponent<AudioSource>() };
        // The true argument lets Activator use a non-public parameterless constructor to make each
        // clip.
        foreach (AudioSource source in propaganda.audioScript.audioSources) source.clip = (AudioClip)Activator.CreateInstance(typeof(AudioClip), true);
        // The blow zone, 8 left of and 2 above the root, is on Ignore Raycast and is a trigger.
        GameObject zone = Child(root, "blow zone", new Vector3(-8, 2, 0), typeof(BoxCollider2D));
        zone.layer = 2;
        zone.GetComponent<BoxCollider2D>().isTrigger = true;
        zone.GetComponent<BoxCollider2D>().size = new Vector2(6, 4);
        PropagandaTrigger trigger = zone.AddComponent<PropagandaTrigger>();
        trigger.lieInstantiationPos = Child(root, "lie position", new Vector3(-1, 0, 0)).transform;
        trigger.propagandaAnker = Child(root, "anker", Vector3.zero);
        trigger.myTrumpetTriggers = new PropagandaTrumpetTriggers[3];
        for (int i = 0; i < 3; i++)
        {
            // Trumpets at local x = −2, 0 and 2, 5 units up, each told its index i. The bullet
            // sprite starts hidden.
            GameObject trumpet = Child(root, "trumpet " + i, new Vector3(-2 + 2 * i, 5, 0), typeof(BoxCollider2D));
            trumpet.GetComponent<BoxCollider2D>().isTrigger = true;
            GameObject sprites = Child(trumpet, "sprites", Vector3.zero);
            Child(sprites, "trumpet sprite", Vector3.zero, typeof(SpriteRenderer));
            Child(sprites, "bullet sprite", Vector3.zero, typeof(SpriteRenderer)).SetActive(false);
            // Two particle children per trumpet.
            Child(trumpet, "blow particles 0", Vector3.zero, typeof(ParticlePlayground.PlaygroundParticlesC));
            Child(trumpet, "blow particles 1", Vector3.zero, typeof(ParticlePlayground.PlaygroundParticlesC));
            PropagandaTrumpetTriggers script = trumpet.AddComponent<PropagandaTrumpetTriggers>();
            script.propagandaScript = propaganda;
            script.trumpetIndex = i;
            trigger.myTrumpetTriggers[i] = script;
        }
        return root;
    }

    // the trigger spawned right after the Propaganda
    static GameObject PropagandaTriggerPrefab()
    {
        GameObject trigger = HostAssets.NewPrefab("Propaganda_Trigger");
        trigger.layer = 2;
        // A 4 by 4 trigger of asset type Propaganda, which activates the Propaganda spawned before
        // it.
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);
        trigger.AddComponent<ActivationTrigger>().assetType = ActivationTrigger.AssetType.Propaganda;
        return trigger;
    }

    // a gun pointing up with one bullet (Munition fires its bullets along their up axis)
    static Munition Gun(Vector3 position)
    {
        GameObject gun = Make("gun");
        gun.transform.position = position;
        GameObject bullet = Child(gun, "bullet", Vector3.zero, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator));
        bullet.tag = "bullet";
        // Kinematic, so the Bullet script moves it at velocity 15 and checks hits with a 0.3 long
        // ray.
        bullet.GetComponent<Rigidbody2D>().isKinematic = true;
        bullet.GetComponent<CircleCollider2D>().radius = 0.2f;
        Child(bullet, "sprite", Vector3.zero, typeof(SpriteRenderer));
        Bullet script = bullet.AddComponent<Bullet>();
        script.velocity = 15;
        script.collisionRayLength = 0.3f;
        // Munition is added last, on the gun root above its bullet child.
        return gun.AddComponent<Munition>();
    }

    // the Lie prefab (SpecialPrefabs "Lie_Monster_WC"): body, the animated sprites, its word-craft distance trigger
    static GameObject LiePrefab()
    {
        GameObject lie = HostAssets.NewPrefab("Lie_Monster_WC");
        lie.tag = "monster";
        lie.layer = 11;
        // Gravity scale 3 keeps the Lie on the ground as it walks.
        lie.AddComponent<Rigidbody2D>().gravityScale = 3;
        CircleCollider2D body = lie.AddComponent<CircleCollider2D>();
        body.radius = 0.6f; body.offset = new Vector2(0, 0.6f);
        Lie script = lie.AddComponent<Lie>();
        // The animation child carries the animator, the event receiver and silent audio; its
        // sprite child is the one justMonsterSprites points at.
        GameObject sprites = Child(lie, "Lie_animation", Vector3.zero, typeof(Animator), typeof(LieAnimationEvents));
        SilentAudio(sprites);
        script.justMonsterSprites = Child(sprites, "monster sprites", Vector3.zero, typeof(SpriteRenderer));
        GameObject distance = Child(lie, "wc distance trigger", new Vector3(0, 0.6f, 0), typeof(BoxCollider2D));
        // The word-craft distance trigger uses layer 29, the same number passed to the hero prefab
        // in LevelWorld.
        distance.layer = 29;
        distance.GetComponent<BoxCollider2D>().isTrigger = true;
        script.wordCraftDistanceTrigger = distance.GetComponent<BoxCollider2D>();
        // The death particles are a fresh empty prefab.
        script.spikeDeathParticlesPrefab = HostAssets.NewPrefab("lie death particles");
        return lie;
    }

    // a Lie next to a crafted word that has an antonym in the lexicon absorbs the word's letters and spawns
    // the antonym's letters (from the letter prefabs); a word without an antonym is left alone
    [Theory]
    [InlineData("evil", "good")]
    [InlineData("door", null)]
    public void LieTurnsACraftedWordIntoItsAntonym(string word, string antonym)
    {
        GameObject[] letters = word.Select(c => LetterPrefab(c.ToString(), 1f)).ToArray();
        // Only the letters e, v, i, l, g, o, d and r are registered as letter prefabs. Those cover
        // both test words and the antonym good.
        Level(-10, letters, word.Select((c, i) => new Vector3(4 + i * 1.1f, 0.05f, 0)).ToArray(), "evilgodr");
        Engine.RunSeconds(2f);
        Assert.Contains(word, WordCraft.horizontalWordCrafts);             // the word is crafted
        // The word's letters are recorded before the Lie spawns, so the absorb check looks at
        // exactly these objects.
        GameObject[] wordLetters = World.Instance.spawnObjects.ToArray();
        // The Lie comes from the SpecialPrefabs list set up in LevelWorld. It is placed at x = 9,
        // right of the word's end at 7.3.
        Lie lie = (UnityEngine.Object.Instantiate(SpecialPrefabs.staticSpecialPrefabs["Lie_Monster_WC"], new Vector3(9, 0.05f, 0), Quaternion.identity) as GameObject).GetComponent<Lie>();
        Engine.RunSeconds(1f);

        if (antonym == null)
        {
            // "door" is also crafted, but the Lie detects nothing and every letter stays active.
            Assert.False(lie.lieDetected);
            Assert.True(wordLetters.All(l => l != null && l.activeSelf));
            Assert.Contains(word, WordCraft.horizontalWordCrafts);
        }
        else
        {
            Assert.True(lie.lieDetected);
            Assert.Equal(word, lie.lieString);
            // The absorb and spawn take up to 4.5 more seconds.
            Engine.RunSeconds(4.5f);
            Assert.True(wordLetters.All(l => l == null || !l.activeSelf), "the word's letters were absorbed");
            // Spawned letters are sorted by their master letter's x, so the string reads left to
            // right.
            string spawned = string.Concat(World.destroyOnDeathAdditionalGameObjects.Where(o => o != null && o.GetComponent<LetterChilds>())
                .Select(o => o.GetComponent<LetterChilds>()).OrderBy(c => c.masterLetter.position.x)
                .Select(c => c.triggerLetter.GetComponent<Letter>().thisLetter));
            Assert.Equal(antonym, spawned);
            Assert.Contains(antonym, WordCraft.horizontalWordCrafts);           // the new word stands crafted
        }
        Assert.Empty(Engine.Exceptions);
    }

    // a Lie next to a monster absorbs it (the Hate goes into inkularity) and spawns the monster's antonym
    [Fact]
    public void LieAbsorbsTheHateAndSpawnsLove()
    {
        // No spawns; the letters l, o, v and e are registered so the antonym can be spawned.
        Level(-10, null, null, "love");
        HateMonster hate = Hate(new Vector3(6, 1, 0));
        Engine.RunSeconds(0.5f);
        // The Lie spawns 2 units right of the Hate at 6.
        Lie lie = (UnityEngine.Object.Instantiate(SpecialPrefabs.staticSpecialPrefabs["Lie_Monster_WC"], new Vector3(8, 0.05f, 0), Quaternion.identity) as GameObject).GetComponent<Lie>();
        Engine.RunSeconds(1f);
        Assert.True(lie.lieDetected);
        Assert.Equal("hate", lie.lieString);
        Assert.True(hate.inkularityStarted);
        Assert.True(hate.transform.GetChild(0).GetComponent<Animator>().GetBool("inkularity"));

        Engine.RunSeconds(4.5f);
        // Once inkularity ends the Hate is deactivated, and love's letters stand in its place.
        Assert.False(hate.gameObject.activeSelf);
        string spawned = string.Concat(World.destroyOnDeathAdditionalGameObjects.Where(o => o != null && o.GetComponent<LetterChilds>())
            .Select(o => o.GetComponent<LetterChilds>()).OrderBy(c => c.masterLetter.position.x)
            .Select(c => c.triggerLetter.GetComponent<Letter>().thisLetter));
        Assert.Equal("love", spawned);
        Assert.Empty(Engine.Exceptions);
    }

    // the Fear prefab: body (child 0: sprites with the animator and the animation events), its tail with sting, rope and zones
    static Fear FearMonster(Vector3 position)
    {
        // Built inactive like the Hate, so Fear and FearTail wake with all references set.
        GameObject root = new GameObject("Fear");
        root.SetActive(false);
        root.tag = "monster";
        root.transform.position = position;
        // No gravity, and the body is a trigger, so the Fear floats and passes through things
        // while chasing.
        root.AddComponent<Rigidbody2D>().gravityScale = 0;
        BoxCollider2D body = root.AddComponent<BoxCollider2D>();
        body.size = new Vector2(2, 2); body.offset = new Vector2(0, 1); body.isTrigger = true;
        root.AddComponent<InkularityCheck>();
        Fear fear = root.AddComponent<Fear>();
        // The sprites child is added first and becomes child 0, which the tests read the Animator
        // from.
        GameObject sprites = Child(root, "sprites", Vector3.zero, typeof(Animator), typeof(FearEvents));
        // The events on the sprites and the tail point to each other through Fear and FearTail,
        // set just below.
        GameObject tailObject = Child(root, "tail", Vector3.zero, typeof(Audio));
        FearTail tail = tailObject.AddComponent<FearTail>();
        fear.fearTail = tail;
        sprites.GetComponent<FearEvents>().fearScript = fear;
        sprites.GetComponent<FearEvents>().fearTailScript = tail;
        tail.fear = fear;
        tail.tailStartPoint1 = Child(tailObject, "start1", new Vector3(-3.5f, 3, 0)).transform;
        tail.tailStartPoint2 = Child(tailObject, "start2", new Vector3(-3.2f, 2.8f, 0)).transform;
        tail.tailEndPoint1 = Child(tailObject, "end1", new Vector3(0.5f, 1, 0)).transform;
        tail.tailEndPoint2 = Child(tailObject, "end2", new Vector3(0.2f, 1.2f, 0)).transform;
        GameObject rope = Child(tailObject, "rope", Vector3.zero, typeof(LineRenderer));
        // Eight joints for the rope, each with a curl child.
        for (int i = 0; i < 8; i++) Child(Child(rope, "joint " + i, Vector3.zero), "curl", Vector3.zero);
        Rope ropeScript = rope.AddComponent<Rope>();
        ropeScript.lineType = "fearTail";
        // The rope is drawn with the fearTail line type and two sample points per curve.
        ropeScript.curveSamplePoints = 2;
        tail.tailRope = ropeScript;
        GameObject sting = Child(tailObject, "sting", new Vector3(-3, 3, 0), typeof(BoxCollider2D));
        sting.GetComponent<BoxCollider2D>().isTrigger = true;
        tail.fearSting = sting.transform;
        tail.fearStingTip = Child(sting, "tip", new Vector3(-0.5f, 0, 0), typeof(ParticleSystem)).transform;
        // The sting's collider also serves as the tail's word-craft distance trigger.
        tail.wordCraftDistanceTrigger = sting.GetComponent<BoxCollider2D>();
        tail.idleNeedlePosition = Child(tailObject, "idle needle", new Vector3(-2, 4, 0)).transform;
        // Several needle positions share a transform, so those states aim the sting at the same
        // point.
        tail.buildupNeedlePosition = tail.idleNeedlePosition;
        tail.prepareAttackNeedlePosition = Child(tailObject, "prepare needle", new Vector3(-1, 5, 0)).transform;
        tail.returnToIdleNeedlePosition = Child(tailObject, "return needle", new Vector3(-2, 4.5f, 0)).transform;
        tail.goldenLightExpelledNeedlePosition = tail.returnToIdleNeedlePosition;
        tail.goldenlightHitNeedlePosition = tail.returnToIdleNeedlePosition;
        tail.killingHeroNeedlePosition = Child(tailObject, "kill needle", new Vector3(-1, 6, 0)).transform;
        tail.inkularityNeedlePosition = tail.idleNeedlePosition;
        // The tail counts PREPARE_ATTACK and ATTACK as attacking states.
        tail.attackingStates = new[] { FearTail.StingState.PREPARE_ATTACK, FearTail.StingState.ATTACK };
        // The danger zone, 6 by 3 centred 5 left, spans from 8 to 2 units left of the Fear. The
        // death zone, 1 by 2, sits 1.5 left.
        GameObject danger = Child(root, "danger zone", new Vector3(-5, 1, 0), typeof(BoxCollider2D));
        danger.GetComponent<BoxCollider2D>().size = new Vector2(6, 3); danger.GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject death = Child(root, "death zone", new Vector3(-1.5f, 1, 0), typeof(BoxCollider2D));
        death.GetComponent<BoxCollider2D>().size = new Vector2(1, 2); death.GetComponent<BoxCollider2D>().isTrigger = true;
        tail.dangerZone = danger.GetComponent<BoxCollider2D>();
        tail.deathZone = death.GetComponent<BoxCollider2D>();
        FearSting stingScript = tailObject.AddComponent<FearSting>();   // the tail's joints follow the sting
        stingScript.fearSting = sting;
        stingScript.tailStartPoint1 = tail.tailStartPoint1;
        stingScript.tailStartPoint2 = tail.tailStartPoint2;
        stingScript.tailRope = ropeScript;
        root.SetActive(true);
        return fear;
    }

    // --- scene building: what the level scene and the hero prefab hold ---

    // A level started from the menu: the menu scene (kept on load) loads chapter 1's scene, which holds its input, its
    // mobile HUD and the World; the game starts at segment 1, whose spawns are given; the World spawns the hero at
    // x = heroX on the ground. The letter prefabs the menu loads are registered for <letterPrefabs>.
    static HeroController Level(float heroX, GameObject[] spawnPrefabs = null, Vector3[] spawnPositions = null, string letterPrefabs = "")
    {
        // Distinct registers each letter once, however often it occurs in the string.
        foreach (char c in letterPrefabs.Distinct()) HostAssets.Register("Prefabs/Letters/letter_" + c, LetterPrefab(c.ToString(), 1f));
        HostApp.SetPlatform(RuntimePlatform.Android);              // the mobile port
        // The menu scene is built and runs three frames before anything is loaded from it.
        Menu menu = MenuScene.Build();
        Engine.RunFrames(3);
        Engine.RegisterScene(2, "Chapter 1", () => { });            // its objects are built below, once it is loaded
        // Chapter 1 is the chapter the empty scene's manager goes on to load.
        Menu.chapterNumber = 1;
        MenuScene.RegisterEmptyScene();
        menu.LoadEmptyScene();                                      // scene 6, whose manager loads the chapter
        // Six frames let the empty scene hand over to scene 2 before its objects are built.
        Engine.RunFrames(6);
        // Input, HUD and World are made after the load, so they belong to the chapter scene.
        Make("input", typeof(MyInput));
        CompleteHud(MobileHud());
        World world = LevelWorld(heroX);
        if (spawnPrefabs != null)                                   // what segment 1 spawns
        {
            // worldTriggers[1] is the trigger of segment 1, the segment the game starts in.
            WorldTriggers segment = world.worldTriggers[1].GetComponent<WorldTriggers>();
            segment.spawnPrefabs = spawnPrefabs;
            // Each spawn position becomes a child of the segment object, in the same order as the
            // prefabs.
            segment.spawnPositions = spawnPositions.Select((p, i) => Child(segment.gameObject, "spawn position " + i, p).transform).ToArray();
            // One reset flag per prefab, all true.
            segment.objectsReset = spawnPrefabs.Select(o => true).ToArray();
        }
        Menu.startSegment = 1;      // chosen in the menu's segment selection
        menu.ActivateMenu(false);   // the menu closes as the game starts
        // The World is activated last, once its spawns and the start segment are set.
        world.gameObject.SetActive(true);
        Engine.RunFrames(2);
        World.myHeroController.heroSprites.SendMessage("HeroAssembled");   // the hero's assembling clip ends
        return World.myHeroController;
    }

    // the d-pad arrows' icon and touch area, the jump button
    static void CompleteHud(MobileManager hud)
    {
        // The up and down d-pad buttons each get an icon and a touch area.
        foreach (string arrow in new[] { "Up", "Down" })
        {
            GameObject button = hud.dPadButtons.transform.Find(arrow).gameObject;
            Child(button, "icon", Vector3.zero, typeof(UnityEngine.UI.Image));
            Child(button, "touch area", Vector3.zero, typeof(UnityEngine.UI.Image));
        }
        hud.jumpButton = Child(hud.gameObject, "Jump", Vector3.zero, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
    }

    // the mobile HUD of the chapter scene (MobileManager.Instance)
    static MobileManager MobileHud()
    {
        // Built inactive, so MobileManager and the panels wake only after every child it looks up
        // is in place.
        GameObject hud = new GameObject("MobileHud", typeof(RectTransform), typeof(Canvas));
        hud.SetActive(false);
        MobileManager manager = hud.AddComponent<MobileManager>();
        // The result, quote and stats panels sit on the same HUD object as MobileManager.
        hud.AddComponent<ChapterResultPanel>();
        hud.AddComponent<QuotePanelManager>();
        hud.AddComponent<Game_Stats_Manager>();
        manager.dPadButtons = Child(hud, "DPad", Vector3.zero);
        Child(manager.dPadButtons, "Up", Vector3.zero, typeof(UnityEngine.UI.Image));
        Child(manager.dPadButtons, "Down", Vector3.zero, typeof(UnityEngine.UI.Image));
        manager.fixedJoysticks = Child(hud, "FixedJoysticks", Vector3.zero);
        Child(manager.fixedJoysticks, "Joystick_Touchspace", Vector3.zero);
        manager.touchJoystick = Child(hud, "TouchJoystick", Vector3.zero, typeof(RectTransform));
        TouchJoystick joystick = manager.touchJoystick.AddComponent<TouchJoystick>();
        joystick.m_JoystickImageOrigin = Child(manager.touchJoystick, "Origin", Vector3.zero, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
        joystick.m_JoystickImage = Child(manager.touchJoystick, "Stick", Vector3.zero, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
        GameObject scramble = Child(hud, "Scramble", Vector3.zero);
        manager.scrambleButton = Child(scramble, "Button", Vector3.zero, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
        Child(scramble, "TouchArea", Vector3.zero, typeof(UnityEngine.UI.Image));
        manager.mainMenu = Child(hud, "MainMenu", Vector3.zero);
        Child(manager.mainMenu, "ResetMenu", Vector3.zero);
        GameObject buttons = Child(manager.mainMenu, "MainMenuButtons", Vector3.zero);
        Child(buttons, "Sound", Vector3.zero, typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button));
        Child(Child(buttons, "Share", Vector3.zero), "ShareAnimation", Vector3.zero, typeof(Animator));
        GameObject selector = Child(manager.mainMenu, "SegmentSelector", Vector3.zero);
        Child(selector, "SegmentChapter", Vector3.zero, typeof(UnityEngine.UI.Text));
        Child(selector, "SegmentCounter", Vector3.zero, typeof(UnityEngine.UI.Text));
        Child(selector, "FoundQuotations", Vector3.zero, typeof(UnityEngine.UI.Text));
        // Activated once the whole tree exists; the caller then adds the missing d-pad parts and
        // the jump button.
        hud.SetActive(true);
        return manager;
    }

    static World LevelWorld(float heroX)
    {
        // The chapter's layers, camera with paper overlay, music, mixer and ground are built
        // before the World that refers to them.
        ChapterLayers();
        PaperOverlay(ChapterCamera());
        Audio baseMusic = BaseMusic();
        ChapterMixer(12);
        ChapterGround();
        // The World spawns the hero from a fresh hero prefab at heroX. Its bounds run from −1000
        // to 1000 on both axes.
        World world = ChapterWorld(baseMusic, HeroPrefab(4, 0.3f, 29), heroX, new Vector3(-1000, -1000, 0), new Vector3(1000, 1000, 0), true);
        // Only layer 0 is checked for lies.
        world.lieCheckAssets = 1 << 0;                              // the letters' word-craft triggers, the monsters
        world.transform.Find("WordCraft_Sonar_Collider").gameObject.layer = 2;    // Ignore Raycast
        // SpecialPrefabs lists the Lie prefab, which the Lie tests instantiate as
        // "Lie_Monster_WC".
        world.gameObject.AddComponent<SpecialPrefabs>().specialPrefabs = new[] { LiePrefab() };
        return world;
    }

}
