/*
 * Advances every active duel and backstab by one step per call, applying hits, damage, effects,
 * sounds and kills between dwarves and enemies. Both loops walk a list of fight records that store
 * the two fighters' grid positions. They look each fighter up again by those positions on every
 * call and keep a phase and a progress counter in the record to time animations and strikes. The
 * damage and kill paths share lDwarf, lEnemy, randomizer, resources and xDifficulty with the rest
 * of Game1, and a record is removed once a fighter can no longer be found or dies. The hit roll
 * and base damage formula are the same in both loops, while backstabs halve the defender's evasion
 * and let only the side named as backstabber strike.
 */
using System;

namespace Dwarves
{
    public partial class Game1
    {
        /// <summary>
        /// A duel moves through phase 0 (animations, facing, optional stealth opening), phase 1
        /// (the dwarf winds up and strikes at progress 50) and phase 2 (the enemy winds up and
        /// strikes at progress 40, or 90 for a Boss), and then returns to phase 1. Progress rises
        /// by one per call. A Minion leaves phase 0 into phase 1, so the dwarf strikes first, while
        /// a Boss goes straight to phase 2 and strikes first.
        /// </summary>
        private void Duel_Update()
        {
            // Every removal below is written as RemoveElement_Duel( i-- ), which passes the
            // current index and then steps i back so the loop's i++ revisits the same slot; if
            // removal shifts later records down, the next duel is not skipped.
            for ( int i = 0; i < lDuel.Count; i++ )
            {                   
                // Fighters are found again from the positions stored in the duel, so -1 means the
                // default lookup found no dwarf on that tile during this call.
                int iIndexD = Dwarf_GetIndex( lDuel[i].m_v2PositionDwarf );
                int iIndexE = -1;

                string sEnemyType = lDuel[i].m_sEnemyType;
                // The variable holds the enemy's to-hit value. It is used
                // later as the enemy's attack chance against the dwarf's evasion.
                int iEnemyToHit = 0;
                // iEnemyHP is a working copy: the dwarf's damage is subtracted from it, and it is
                // written back to the enemy only while it stays above 0. Otherwise the enemy is
                // killed. It stays 0 when the enemy was not found by the default lookup.
                int iEnemyHP = 0;                

                // The to-hit and HP copies are filled only from an enemy found by the default
                // lookup; an enemy found later by the fallback lookup leaves both at 0.
                iIndexE = Enemy_GetIndex( lDuel[i].m_v2PositionEnemy );
                if ( iIndexE >= 0 )
                {
                    iEnemyToHit = lEnemy[iIndexE].m_iToHit;
                    iEnemyHP = lEnemy[iIndexE].m_iHP;
                }

                /* Resolve IndexD and IndexE */
                if ( iIndexD == -1 )
                {
                    // If this fallback finds the dwarf, the else branch below is skipped, so
                    // nothing else happens to this duel in this call and it is looked up again on
                    // the next call.
                    iIndexD = Dwarf_GetIndex( lDuel[i].m_v2PositionDwarf, true );
                    if ( iIndexD == -1 )
                    {
                        // When neither lookup finds the dwarf, the enemy (if found) gets m_iAction
                        // = -2. That is the value every exit in this file gives to the fighter
                        // left standing. The record is then dropped.
                        if ( iIndexE >= 0 ) { lEnemy[iIndexE].m_iAction = -2; }
                        RemoveElement_Duel( i-- ); continue; // Nobody dwells at the position anymore -> trying index of dead objects
                    }
                }
                else
                {
                    // The Fighting animation is set only in phase 0 and only when it is not
                    // already playing, so m_iAnimation is reset to 0 once rather than restarting
                    // the loop on every call.
                    if ( lDuel[i].m_iDuelPhase == 0 && lDwarf[iIndexD].m_sAnimation != "Fighting" ) { lDwarf[iIndexD].m_iAnimation = 0; lDwarf[iIndexD].m_sAnimation = "Fighting"; }

                        if ( iIndexE == -1 )
                        {
                        // As with the dwarf, an enemy found only by this fallback gets no further
                        // handling in this call, and the duel waits for the next one.
                        iIndexE = Enemy_GetIndex( lDuel[i].m_v2PositionEnemy, true );
                        if ( iIndexE == -1 ) 
                        {
                            // With no enemy found by either lookup, the dwarf is released with
                            // m_iAction = -2 and the duel is dropped.
                            lDwarf[iIndexD].m_iAction = -2; RemoveElement_Duel( i-- ); continue;
                        } // Nobody dwells at either position anymore -> trying index of dead objects
                    }
                    else
                    {
                        if ( lDuel[i].m_iDuelPhase == 0 && lEnemy[iIndexE].m_sAnimation != "Fighting" ) { lEnemy[iIndexE].m_iAnimation = 0; lEnemy[iIndexE].m_sAnimation = "Fighting"; }

                        /* Continue */
                        if ( lDuel[i].m_iDuelPhase == 0 )
                        {
                            // iDir becomes the enemy's facing after the category branches below.
                            // It stays 0 for a category that is neither Minion nor Boss.
                            int iDir = 0;

                            // For a Minion, a suicide-bomb enemy explodes at once, and the return
                            // ends the whole update for this call, so duels later in the list wait
                            // until the next call. Otherwise the dwarf's facing comes from the
                            // tile positions, with X compared before Y, and the enemy gets the
                            // paired value (3 with 1, 1 with 3, 2 with 0, 0 with 2). Example:
                            // dwarf at X 5 and enemy at X 4 gives dwarf 3 and enemy 1.
                            if ( lDuel[i].m_sEnemyCategory == "Minion" )
                            {
                                /* First set direction correctly */
                                if ( lEnemy[iIndexE].m_bSuicideBomb ) { Skeleton_Explode( iIndexE ); return; }
                                if ( lDuel[i].m_v2PositionDwarf.X > lDuel[i].m_v2PositionEnemy.X ) { lDwarf[iIndexD].m_iDirection = 3; iDir = 1; }
                                else if ( lDuel[i].m_v2PositionDwarf.X < lDuel[i].m_v2PositionEnemy.X ) { lDwarf[iIndexD].m_iDirection = 1; iDir = 3; }
                                else if ( lDuel[i].m_v2PositionDwarf.Y < lDuel[i].m_v2PositionEnemy.Y ) { lDwarf[iIndexD].m_iDirection = 2; iDir = 0; }
                                else { lDwarf[iIndexD].m_iDirection = 0; iDir = 2; }
                            }

                            // Phase 1 is the default next phase; the Boss branch below overwrites
                            // it with 2.
                            lDuel[i].m_iDuelPhase = 1;

                            if ( lDuel[i].m_sEnemyCategory == "Boss" )
                            { 
                                lEnemy[iIndexE].m_sAnimation = "Fight";
                                // The first Boss test compares against the boss's X plus 1, so
                                // only a dwarf two or more columns to the right gets direction 3.
                                // Example: boss at X 4 and dwarf at X 5 gives 5 > 5 false and 5 <
                                // 4 false, so the Y comparison decides the facing.
                                if ( lDuel[i].m_v2PositionDwarf.X > lDuel[i].m_v2PositionEnemy.X + 1 ) { lDwarf[iIndexD].m_iDirection = 3; iDir = 1; }
                                else if ( lDuel[i].m_v2PositionDwarf.X < lDuel[i].m_v2PositionEnemy.X ) { lDwarf[iIndexD].m_iDirection = 1; iDir = 3; }
                                else if ( lDuel[i].m_v2PositionDwarf.Y < lDuel[i].m_v2PositionEnemy.Y ) { lDwarf[iIndexD].m_iDirection = 2; iDir = 0; }
                                else { lDwarf[iIndexD].m_iDirection = 0; iDir = 2; }
                                // Skipping phase 1 makes a boss deliver the first blow of the
                                // duel.
                                lDuel[i].m_iDuelPhase = 2; 
                            }

                            lEnemy[iIndexE].m_iDirection = iDir;

                            // Every enemy that can stealth is made to appear here. Only when its
                            // m_fStealthCounter has reached 1000 does it first land an opening
                            // blow, with no hit roll, on the dwarf.
                            if ( lEnemy[iIndexE].m_bCanStealth )
                            {
                                if ( lEnemy[iIndexE].m_fStealthCounter >= 1000 ) 
                                {
                                    // Damage is attack plus Next( attack / 5 ), which is 0 up to
                                    // attack / 5 - 1, scaled by the difficulty's backstab
                                    // multiplier and truncated by the int cast. Example: attack 20
                                    // gives 20..23, and 23 with a multiplier of 1.5 gives 34.5,
                                    // which becomes 34. With attack under 5, Next( 0 ) adds 0.
                                    int iDamage = (int) ( ( lEnemy[iIndexE].m_iAttack + randomizer.Next( lEnemy[iIndexE].m_iAttack / 5 ) ) * xDifficulty.m_fStealthBackstabMultiplier );
                                    lDwarf[iIndexD].m_iHP -= iDamage; lDwarf[iIndexD].m_iIsHit = 15; AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "DamageNormal", iDamage );
                                    // Effect positions in this file are the fighter's position
                                    // times 58 plus v2StdOffset (twice the offset for a boss
                                    // target), and the attacker's direction is passed as the
                                    // particle's first parameter.
                                    AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lEnemy[iIndexE].m_iDirection ), 0f, 0f );

                                    bool bBreakAndDeleteDuelAfter = false;
                                    // If the opening blow drops the dwarf to 0 HP or below, the
                                    // dwarf is killed and the duel ends before any phase-1 logic
                                    // runs. The enemy is still made to appear and is released only
                                    // if its HP copy is above 0.
                                    if ( lDwarf[iIndexD].m_iHP <= 0 ) 
                                    {
                                        bBreakAndDeleteDuelAfter = true; AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Dwarf Death Explosion", 0f, 0f, 0f );
                                        KillDwarf( iIndexD ); 
                                    }

                                    if ( bBreakAndDeleteDuelAfter )
                                    { if ( iEnemyHP > 0 ) lEnemy[iIndexE].m_iAction = -2; Enemy_Appear( iIndexE ); RemoveElement_Duel( i-- ); continue; }
                                }
                                Enemy_Appear( iIndexE );
                            }     
                       }

                        /* Continue fighting */
                        lDuel[i].m_iDuelProgress += 1;
                        // Progress has just been raised by one, including on the call that left
                        // phase 0. The dwarf's Attack animation starts only when progress equals
                        // exactly 20, and the blow lands at 50, so 30 calls separate wind-up and
                        // hit.
                        if ( lDuel[i].m_iDuelPhase == 1 && lDuel[i].m_iDuelProgress == 20 ) { lDwarf[iIndexD].m_sAnimation = "Attack"; lDwarf[iIndexD].m_iAnimation = 0; }
                        // Progress is reset to 0 and the phase switched to 2 before the roll, so
                        // the enemy's wind-up timers further down already start counting from 0 in
                        // this same call.
                        if ( lDuel[i].m_iDuelPhase == 1 && lDuel[i].m_iDuelProgress >= 50 )
                        {
                            bool bBreakAndDeleteDuelAfter = false;                            

                            lDuel[i].m_iDuelProgress = 0;
                            lDuel[i].m_iDuelPhase = 2;

                            /* Dwarf Attacks */
                            if ( randomizer.Next( 100 ) < lDwarf[iIndexD].m_iToHit - lEnemy[iIndexE].m_iEvasion )
                            {
                                // The roll above draws 0..99 and hits when the draw is below the
                                // dwarf's to-hit minus the enemy's evasion. To-hit 80 with evasion
                                // 25 hits on 0..54, a 55% chance. A difference of 0 or less never
                                // hits, and 100 or more always hits.
                                int iDamage = lDwarf[iIndexD].m_iAttack + randomizer.Next( lDwarf[iIndexD].m_iAttack / 5 );
                                // Integer division applies in order: a 23-point hit on a Blob
                                // becomes 2, and if the dwarf is also lost it becomes 1.
                                if ( lEnemy[iIndexE].m_sEnemyType == "Blob" ) { iDamage /= 10; }
                                if ( lDwarf[iIndexD].m_bIsLost ) { iDamage /= 2; }
                                // Only the local copy is reduced here; the enemy's stored HP is
                                // updated or the enemy killed in the Dead block below.
                                iEnemyHP -= iDamage;
                                lEnemy[iIndexE].m_iIsHit = 15;

                                // Boss targets get the DamageBoss number and a particle at twice
                                // the standard offset; all other targets use the normal variants.
                                if ( lDuel[i].m_sEnemyCategory == "Boss" )
                                {
                                    AddDynamicEffect( lEnemy[iIndexE].m_v2Position, 0, "DamageBoss", iDamage );
                                    AddParticleEffect( lEnemy[iIndexE].m_v2Position * 58f + v2StdOffset * 2, "Hurt Stars", Convert.ToSingle( lDwarf[iIndexD].m_iDirection ), 0f, 0f );
                                }
                                else
                                {
                                    AddParticleEffect( lEnemy[iIndexE].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lDwarf[iIndexD].m_iDirection ), 0f, 0f );
                                    AddDynamicEffect( lEnemy[iIndexE].m_v2Position, 0, "DamageNormal", iDamage );
                                }
                                // Slice plays on every hit, plus a type-specific hit sound for the
                                // six listed types; other types get only Slice.
                                SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "Slice", SoundSystem.SoundCategory.GroundLevelSounds );

                                if ( lEnemy[iIndexE].m_sEnemyType == "Goblin" ) SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "OrcHit", SoundSystem.SoundCategory.GroundLevelSounds );
                                else if ( lEnemy[iIndexE].m_sEnemyType == "Spider" ) SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "SpiderHit", SoundSystem.SoundCategory.GroundLevelSounds );
                                else if ( lEnemy[iIndexE].m_sEnemyType == "Skeleton" ) SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "SkeletonHit", SoundSystem.SoundCategory.GroundLevelSounds );
                                else if ( lEnemy[iIndexE].m_sEnemyType == "Zombie" ) SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "ZombieHit", SoundSystem.SoundCategory.GroundLevelSounds );
                                else if ( lEnemy[iIndexE].m_sEnemyType == "Drow" ) SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "DrowHit", SoundSystem.SoundCategory.GroundLevelSounds );
                                else if ( lEnemy[iIndexE].m_sEnemyType == "Blob" ) SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "BlobHit", SoundSystem.SoundCategory.GroundLevelSounds );
                            }
                            else 
                            {
                                // A miss shows a boss or normal miss marker on the enemy and plays
                                // the miss sound at the dwarf.
                                if ( lDuel[i].m_sEnemyCategory == "Boss" ) { AddDynamicEffect( lEnemy[iIndexE].m_v2Position, 0, "MissBoss" ); }
                                else { AddDynamicEffect( lEnemy[iIndexE].m_v2Position, 0, "Miss" ); }
                                SoundSystem_PlaySound( lDwarf[iIndexD].m_v2Position, "DwarfAttackMiss", SoundSystem.SoundCategory.GroundLevelSounds );
                            }

                            /* Dead */
                            if ( iEnemyHP <= 0 )
                            {
                                // A killed enemy ends the duel and the dwarf is released with
                                // m_iAction = -2. In every branch, Duel_GrantExp receives iIndexE
                                // before the kill call.
                                bBreakAndDeleteDuelAfter = true;
                                lDwarf[iIndexD].m_iAction = -2;

                                // Minions raise the minion kill score and are killed with the
                                // "Fight" argument. Bosses raise the boss score and also call
                                // City_AddExp. Any other category gets the explosion and
                                // experience but no score change.
                                if ( lDuel[i].m_sEnemyCategory == "Minion" ) 
                                { resources.m_iScoreMinionKills += 1; AddParticleEffect( lEnemy[iIndexE].m_v2Position * 58f + v2StdOffset, "Minion Death Explosion", 0f, 0f, 0f ); Duel_GrantExp( iIndexE ); KillEnemy( iIndexE, "Fight" ); }
                                else if ( lDuel[i].m_sEnemyCategory == "Boss" ) 
                                { resources.m_iScoreBossKills += 1; Duel_GrantExp( iIndexE ); City_AddExp(); KillBoss( iIndexE ); }
                                else { AddParticleEffect( lEnemy[iIndexE].m_v2Position * 58f + v2StdOffset, "Minion Death Explosion", 0f, 0f, 0f ); Duel_GrantExp( iIndexE ); KillEnemy( iIndexE ); }
                            }
                            else { lEnemy[iIndexE].m_iHP = iEnemyHP; }

                            /* Deduct dwarf action and delete duel */
                            if ( bBreakAndDeleteDuelAfter )
                            { RemoveElement_Duel( i-- ); continue; }
                        }

                        /* Enemy Attacks */
                        if ( lDuel[i].m_iDuelPhase == 2 )
                        {
                            // The wind-up is keyed on the type stored in the duel record and fires
                            // only when progress equals one exact value. For a non-boss Goblin,
                            // the Attack animation starts at 20 and the blow resolves at 40, 20
                            // calls later. A type not listed never gets the Attack animation here.
                            if ( lDuel[i].m_sEnemyType == "Goblin" || lDuel[i].m_sEnemyType == "SmallSpider" || lDuel[i].m_sEnemyType == "Spider" || lDuel[i].m_sEnemyType == "Zombie" )
                            {
                                if ( lDuel[i].m_iDuelProgress == 20 ) { lEnemy[iIndexE].m_sAnimation = "Attack"; lEnemy[iIndexE].m_iAnimation = 0; }
                            }
                            else if ( lDuel[i].m_sEnemyType == "Shaman" )
                            {
                                if ( lDuel[i].m_iDuelProgress == 60 ) { lEnemy[iIndexE].m_sAnimation = "Attack"; lEnemy[iIndexE].m_iAnimation = 0; }
                            }
                            else if ( lDuel[i].m_sEnemyType == "Lich" )
                            {
                                if ( lDuel[i].m_iDuelProgress == 45 ) { lEnemy[iIndexE].m_sAnimation = "Attack"; lEnemy[iIndexE].m_iAnimation = 0; }
                            }
                            else if ( lDuel[i].m_sEnemyType == "Dragon" )
                            {
                                if ( lDuel[i].m_iDuelProgress == 45 ) { lEnemy[iIndexE].m_sAnimation = "Attack"; lEnemy[iIndexE].m_iAnimation = 0; }
                            }
                            else if ( lDuel[i].m_sEnemyType == "Spiderqueen" )
                            {
                                if ( lDuel[i].m_iDuelProgress == 45 ) { lEnemy[iIndexE].m_sAnimation = "Attack"; lEnemy[iIndexE].m_iAnimation = 0; }
                            }
                            else if ( lDuel[i].m_sEnemyType == "Drow" )
                            {
                                if ( lDuel[i].m_iDuelProgress == 20 ) { lEnemy[iIndexE].m_sAnimation = "Attack"; lEnemy[iIndexE].m_iAnimation = 0; }
                            }
                            else if ( lDuel[i].m_sEnemyType == "Blob" || lDuel[i].m_sEnemyType == "Skeleton" )
                            {
                                if ( lDuel[i].m_iDuelProgress == 10 ) { lEnemy[iIndexE].m_sAnimation = "Attack"; lEnemy[iIndexE].m_iAnimation = 0; }
                            }
                        }

                        /* Resolve enemy and dwarf attacks */
                        if ( lDuel[i].m_iDuelPhase == 2 && ( lDuel[i].m_iDuelProgress >= 40 && lDuel[i].m_sEnemyCategory != "Boss" || lDuel[i].m_iDuelProgress >= 90 ) )
                        {
                            bool bBreakAndDeleteDuelAfter = false;                            

                            // Returning to phase 1 hands the next blow back to the dwarf. The
                            // death check after the category branches covers damage dealt by any
                            // of them.
                            lDuel[i].m_iDuelProgress = 0;
                            lDuel[i].m_iDuelPhase = 1;

                            // A Minion uses the same roll and damage formula as the dwarf, with
                            // the to-hit read at the start of the call. A category that is neither
                            // Minion nor Boss gets no enemy roll here.
                            if ( lDuel[i].m_sEnemyCategory == "Minion" )
                            {                               
                                /* Enemy Attacks */
                                if ( randomizer.Next( 100 ) < iEnemyToHit - lDwarf[iIndexD].m_iEvasion )
                                {
                                    int iDamage = lEnemy[iIndexE].m_iAttack + randomizer.Next( lEnemy[iIndexE].m_iAttack / 5 );
                                    lDwarf[iIndexD].m_iHP -= iDamage;
                                    lDwarf[iIndexD].m_iIsHit = 15;
                                    AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "DamageNormal", iDamage );
                                    AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lEnemy[iIndexE].m_iDirection ), 0f, 0f );

                                    SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "Slice", SoundSystem.SoundCategory.GroundLevelSounds );
                                    SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "DwarfHit", SoundSystem.SoundCategory.GroundLevelSounds );
                                }
                                else { AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "Miss" ); }    
                                 
                            }
                            else if ( lDuel[i].m_sEnemyCategory == "Boss" )
                            {
                                /* Special attacks with merging */
                                if ( lDuel[i].m_sEnemyType == "Shaman" || lDuel[i].m_sEnemyType == "Lich" || lDuel[i].m_sEnemyType == "Spiderqueen" )
                                {
                                    /* Direct Attack on Position Stood */
                                    int iDamage;
                                    // For Shaman, Lich and Spiderqueen bosses the blow is two
                                    // separate rolls: this one against the duel's dwarf, and a
                                    // second against a nearby tile chosen below. A Spiderqueen hit
                                    // also webs the dwarf.
                                    if ( randomizer.Next( 100 ) < iEnemyToHit - lDwarf[iIndexD].m_iEvasion )
                                    {
                                        iDamage = lEnemy[iIndexE].m_iAttack + randomizer.Next( lEnemy[iIndexE].m_iAttack / 5 );
                                        lDwarf[iIndexD].m_iHP -= iDamage;
                                        lDwarf[iIndexD].m_iIsHit = 15;
                                        AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "DamageNormal", iDamage );
                                        AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lEnemy[iIndexE].m_iDirection ), 0f, 0f );

                                        SoundSystem_PlaySound( lDwarf[iIndexD].m_v2Position, "ShamanAttackHit", SoundSystem.SoundCategory.GroundLevelSounds );

                                        /* Spiderqueen webs */
                                        if ( lDuel[i].m_sEnemyType == "Spiderqueen" ) { Spider_WebDwarf( iIndexD, 10 ); }
                                    }
                                    else { AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "Miss" ); SoundSystem_PlaySound( lDwarf[iIndexD].m_v2Position, "ShamanAttackMiss", SoundSystem.SoundCategory.GroundLevelSounds ); }

                                    /* Indirect Attack on Positions */
                                    int iCheckDwarfIndex = 0;
                                    // The second tile depends on the boss's direction, as offsets
                                    // from its position: 0 gives (0,-1) and (1,-1), 2 gives (0,2)
                                    // and (1,2), 1 gives (2,0) and (2,1), and any other value
                                    // gives (-1,0) and (-1,1). If the duel's dwarf stands on the
                                    // first tile of the pair, the second is checked; otherwise the
                                    // first is. Example: a boss at (10,10) facing 0 with the
                                    // duel's dwarf at (10,9) checks (11,9).
                                    if ( lEnemy[iIndexE].m_iDirection == 0 )
                                    {
                                        if ( lDuel[i].m_v2PositionDwarf == lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 0, -1 ) ) { iCheckDwarfIndex = Dwarf_GetIndex( lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 1, -1 ) ); }
                                        else { iCheckDwarfIndex = Dwarf_GetIndex( lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 0, -1 ) ); }
                                    }
                                    else if ( lEnemy[iIndexE].m_iDirection == 2 )
                                    {
                                        if ( lDuel[i].m_v2PositionDwarf == lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 0, 2 ) ) { iCheckDwarfIndex = Dwarf_GetIndex( lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 1, 2 ) ); }
                                        else { iCheckDwarfIndex = Dwarf_GetIndex( lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 0, 2 ) ); }
                                    }
                                    else if ( lEnemy[iIndexE].m_iDirection == 1 )
                                    {
                                        if ( lDuel[i].m_v2PositionDwarf == lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 2, 0 ) ) { iCheckDwarfIndex = Dwarf_GetIndex( lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 2, 1 ) ); }
                                        else { iCheckDwarfIndex = Dwarf_GetIndex( lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( 2, 0 ) ); }
                                    }
                                    else
                                    {
                                        if ( lDuel[i].m_v2PositionDwarf == lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( -1, 0 ) ) { iCheckDwarfIndex = Dwarf_GetIndex( lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( -1, 1 ) ); }
                                        else { iCheckDwarfIndex = Dwarf_GetIndex( lEnemy[iIndexE].m_v2Position + new Microsoft.Xna.Framework.Vector2( -1, 0 ) ); }
                                    }

                                    // -1 means no dwarf was found on the chosen tile, so the
                                    // second roll is skipped.
                                    if ( iCheckDwarfIndex > -1 )
                                    {
                                        if ( randomizer.Next( 100 ) < iEnemyToHit - lDwarf[iCheckDwarfIndex].m_iEvasion )
                                        {
                                            iDamage = lEnemy[iIndexE].m_iAttack + randomizer.Next( lEnemy[iIndexE].m_iAttack / 5 );
                                            lDwarf[iCheckDwarfIndex].m_iHP -= iDamage;
                                            lDwarf[iCheckDwarfIndex].m_iIsHit = 15;
                                            AddParticleEffect( lDwarf[iCheckDwarfIndex].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lEnemy[iIndexE].m_iDirection ), 0f, 0f );
                                            AddDynamicEffect( lDwarf[iCheckDwarfIndex].m_v2Position, 0, "DamageNormal", iDamage );
                                            // A bystander killed by the second roll is handled
                                            // here rather than by the death check below. A Lich
                                            // raises a Zombie from a Warrior and a Skeleton from
                                            // any other class, and a Spiderqueen webs the dwarf.
                                            if ( lDwarf[iCheckDwarfIndex].m_iHP <= 0 )
                                            {
                                                if ( lEnemy[iIndexE].m_sEnemyType == "Lich" )
                                                {
                                                    if ( lDwarf[iCheckDwarfIndex].m_sClass == "Warrior" ) { AddElement_Enemy( lDwarf[iCheckDwarfIndex].m_v2Position, 0, "Zombie", 1 ); }
                                                    else { AddElement_Enemy( lDwarf[iCheckDwarfIndex].m_v2Position, 0, "Skeleton", 1 ); }
                                                }

                                                if ( lDuel[i].m_sEnemyType == "Spiderqueen" ) { Spider_WebDwarf( iCheckDwarfIndex, 10 ); }
                                                AddParticleEffect( lDwarf[iCheckDwarfIndex].m_v2Position * 58f + v2StdOffset, "Dwarf Death Explosion", 0f, 0f, 0f );
                                                // iIndexD is stepped down when the killed dwarf sits
                                                // earlier in lDwarf. This keeps it naming the duel's
                                                // dwarf for the checks that follow, on the
                                                // assumption that KillDwarf shifts later entries
                                                // down.
                                                if ( iCheckDwarfIndex < iIndexD ) { iIndexD--; }
                                                KillDwarf( iCheckDwarfIndex );
                                            }        
                                        }
                                        else { AddDynamicEffect( lDwarf[iCheckDwarfIndex].m_v2Position, 0, "Miss" ); }                                            
                                    }                                        
                                }
                                else
                                {
                                    // Other bosses get a roll only if their animation is "Attack"
                                    // at the moment of resolution; otherwise there is no hit, no
                                    // miss marker and no sound.
                                    if ( lEnemy[iIndexE].m_sAnimation == "Attack" )
                                    {
                                        /* Enemy Attacks */
                                        if ( randomizer.Next( 100 ) < iEnemyToHit - lDwarf[iIndexD].m_iEvasion )
                                        {
                                            int iDamage = lEnemy[iIndexE].m_iAttack + randomizer.Next( lEnemy[iIndexE].m_iAttack / 5 );
                                            lDwarf[iIndexD].m_iHP -= iDamage;
                                            lDwarf[iIndexD].m_iIsHit = 15;
                                            AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "DamageNormal", iDamage );
                                            AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lEnemy[iIndexE].m_iDirection ), 0f, 0f );

                                            SoundSystem_PlaySound( lDwarf[iIndexD].m_v2Position, "ShamanAttackHit", SoundSystem.SoundCategory.GroundLevelSounds );
                                        }
                                        else { AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "Miss" ); SoundSystem_PlaySound( lDwarf[iIndexD].m_v2Position, "ShamanAttackMiss", SoundSystem.SoundCategory.GroundLevelSounds ); }                                            
                                    }
                                }
                                    
                            }

                            // If the duel's dwarf has reached 0 HP or below, it dies and the duel
                            // ends; a Zombie or Lich attacker raises an undead on the dwarf's tile
                            // first.
                            if ( lDwarf[iIndexD].m_iHP <= 0 ) 
                            {                                        
                                bBreakAndDeleteDuelAfter = true;
                                AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Dwarf Death Explosion", 0f, 0f, 0f );
                                if ( lEnemy[iIndexE].m_sEnemyType == "Zombie" )
                                {
                                    AddElement_Enemy( lDwarf[iIndexD].m_v2Position, 0, "Zombie", 1 );
                                    // The raised zombie is read as the last entry of lEnemy. It
                                    // takes half the attacker's current HP only when that HP is
                                    // above a twentieth of its max. Example: max 200 gives
                                    // threshold 10, so HP 60 gives the new zombie 30, while HP 8
                                    // leaves its spawned HP. Its experience worth is halved in
                                    // both cases.
                                    if ( lEnemy[iIndexE].m_iHP > lEnemy[iIndexE].m_iMaxHP / 20 )
                                    {
                                        lEnemy[lEnemy.Count - 1].m_iHP = lEnemy[iIndexE].m_iHP / 2;
                                    }
                                    lEnemy[lEnemy.Count - 1].m_iExpWorth /= 2;
                                }
                                else if ( lEnemy[iIndexE].m_sEnemyType == "Lich" )
                                {
                                    if ( lDwarf[iIndexD].m_sClass == "Warrior" ) { AddElement_Enemy( lDwarf[iIndexD].m_v2Position, 0, "Zombie", 1 ); }
                                    else { AddElement_Enemy( lDwarf[iIndexD].m_v2Position, 0, "Skeleton", 1 ); }
                                }

                                KillDwarf( iIndexD ); 
                            }

                            /* Delete duel */
                            if ( bBreakAndDeleteDuelAfter )
                            {
                                // The enemy is released only if its HP copy, taken at the start of
                                // this call, is above 0.
                                if ( iEnemyHP > 0 ) { lEnemy[iIndexE].m_iAction = -2; }
                                RemoveElement_Duel( i-- );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A backstab record names one striker in m_sBackStabber ("Dwarf" or "Enemy"), and only
        /// that side attacks. Phase 0 runs once (animations and an optional stealth opening), and
        /// then progress counts down by one per call. The striker's Attack animation starts at 30
        /// for a dwarf or 20 for an enemy, and the blow lands at 0 or below and resets progress to
        /// 100.
        /// </summary>
        private void BackStab_Update()
        {
            for ( int i = 0; i < lBackStab.Count; i++ )
            {
                // The lookups, fallbacks and releases below follow the same pattern as in
                // Duel_Update, but use the backstab record's positions and phase.
                int iIndexD = Dwarf_GetIndex( lBackStab[i].m_v2PositionDwarf );
                int iIndexE = -1;
                
                string sEnemyType = lBackStab[i].m_sEnemyType;
                int iEnemyToHit = 0;
                int iEnemyHP = 0;
                
                iIndexE = Enemy_GetIndex( lBackStab[i].m_v2PositionEnemy );
                if ( iIndexE >= 0 )
                {
                    iEnemyToHit = lEnemy[iIndexE].m_iToHit;
                    iEnemyHP = lEnemy[iIndexE].m_iHP;
                }

                /* Resolve IndexD and IndexE */
                if ( iIndexD == -1 )
                {
                    // A dwarf found only by this fallback gets no handling in this call; the
                    // record is kept and looked up again on the next call.
                    iIndexD = Dwarf_GetIndex( lBackStab[i].m_v2PositionDwarf, true );
                    if ( iIndexD == -1 )
                    {
                        if ( iIndexE >= 0 ) { lEnemy[iIndexE].m_iAction = -2; }
                        RemoveElement_BackStab( i-- ); continue; // Nobody dwells at the position anymore -> trying index of dead objects
                    }
                }
                else
                {
                    if ( lBackStab[i].m_iBackStabPhase == 0 && lDwarf[iIndexD].m_sAnimation != "Fighting" ) { lDwarf[iIndexD].m_iAnimation = 0; lDwarf[iIndexD].m_sAnimation = "Fighting"; }

                        if ( iIndexE == -1 )
                        {
                        iIndexE = Enemy_GetIndex( lBackStab[i].m_v2PositionEnemy, true );
                        if ( iIndexE == -1 ) 
                        {
                            // With the enemy missing by both lookups, the dwarf is released and
                            // the backstab dropped.
                            lDwarf[iIndexD].m_iAction = -2; RemoveElement_BackStab( i-- ); continue;
                        } // Nobody dwells at either position anymore -> trying index of dead objects
                    }
                    else
                    {
                        if ( lBackStab[i].m_iBackStabPhase == 0 && lEnemy[iIndexE].m_sAnimation != "Fighting" ) { lEnemy[iIndexE].m_iAnimation = 0; lEnemy[iIndexE].m_sAnimation = "Fighting"; }

                        /* Continue */
                        if ( lEnemy[iIndexE].m_bSuicideBomb ) { Skeleton_Explode( iIndexE ); return; }
                        // Just before this, an enemy flagged as a suicide bomb explodes, and the
                        // return ends the whole update. Unlike in the duel, that check runs on
                        // every call, not only in phase 0.
                        if ( lBackStab[i].m_iBackStabPhase == 0 )
                        {
                            // Here the enemy appears only when it can stealth and its counter has
                            // reached 1000. The counter is then reset to 0, and the opening blow
                            // uses the same multiplied, truncated damage as the duel's.
                            if ( lEnemy[iIndexE].m_bCanStealth && lEnemy[iIndexE].m_fStealthCounter >= 1000 ) 
                            {
                                Enemy_Appear( iIndexE );
                                lEnemy[iIndexE].m_fStealthCounter = 0;
                                int iDamage = (int) ( ( lEnemy[iIndexE].m_iAttack + randomizer.Next( lEnemy[iIndexE].m_iAttack / 5 ) ) * xDifficulty.m_fStealthBackstabMultiplier );
                                lDwarf[iIndexD].m_iHP -= iDamage; lDwarf[iIndexD].m_iIsHit = 15; AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "DamageNormal", iDamage );
                                AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lEnemy[iIndexE].m_iDirection ), 0f, 0f );

                                bool bDelete = false;
                                // A dwarf killed by the opening blow ends the backstab, and the
                                // enemy is released if its HP copy is above 0.
                                if ( lDwarf[iIndexD].m_iHP <= 0 ) 
                                {
                                    bDelete = true; AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Dwarf Death Explosion", 0f, 0f, 0f );
                                    KillDwarf( iIndexD ); 
                                }
                                if ( bDelete )
                                { if ( iEnemyHP > 0 ) lEnemy[iIndexE].m_iAction = -2; RemoveElement_BackStab( i-- ); continue; }
                            }

                            // Setting phase 1 makes the animation setup and stealth opening run
                            // only once per backstab.
                            lBackStab[i].m_iBackStabPhase = 1;
                        }

                        /* Continue fighting */
                        lBackStab[i].m_iBackStabProgress -= 1;
                        // Progress was just lowered by one. The dwarf's Attack animation starts
                        // when it equals exactly 30, and the blow lands when it reaches 0 or
                        // below, 30 calls later.
                        if ( lBackStab[i].m_sBackStabber == "Dwarf" && lBackStab[i].m_iBackStabProgress == 30 ) { lDwarf[iIndexD].m_iAnimation = 0; lDwarf[iIndexD].m_sAnimation = "Attack"; }
                        if ( lBackStab[i].m_sBackStabber == "Dwarf" && lBackStab[i].m_iBackStabProgress <= 0 )
                        {
                            bool bDelete = false;

                            // Resetting to 100 puts the next dwarf blow 100 calls later, with its
                            // animation starting after 70.
                            lBackStab[i].m_iBackStabProgress = 100;
                                  
                            /* Dwarf Attacks */
                            if ( randomizer.Next( 100 ) < lDwarf[iIndexD].m_iToHit - lEnemy[iIndexE].m_iEvasion / 2 )
                            {
                                // Evasion is halved with integer division before it is subtracted.
                                // Example: to-hit 70 with evasion 30 gives 70 - 15 = 55, a hit on
                                // draws 0..54; evasion 25 halves to 12.
                                int iDamage = lDwarf[iIndexD].m_iAttack + randomizer.Next( lDwarf[iIndexD].m_iAttack / 5 );
                                // A Blob's tenfold damage cut applies only when its direction
                                // differs from the dwarf's; matching directions let the full
                                // damage through.
                                if ( lEnemy[iIndexE].m_sEnemyType == "Blob" && lEnemy[iIndexE].m_iDirection != lDwarf[iIndexD].m_iDirection ) { iDamage /= 10; }
                                if ( lDwarf[iIndexD].m_bIsLost ) { iDamage /= 2; }
                                iEnemyHP -= iDamage;
                                lEnemy[iIndexE].m_iIsHit = 15;

                                if ( lBackStab[i].m_sEnemyCategory == "Boss" )
                                {
                                    AddDynamicEffect( lEnemy[iIndexE].m_v2Position, 0, "DamageBoss", iDamage );
                                    AddParticleEffect( lEnemy[iIndexE].m_v2Position * 58f + v2StdOffset * 2, "Hurt Stars", Convert.ToSingle( lDwarf[iIndexD].m_iDirection ), 0f, 0f );

                                    SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "BossHit", SoundSystem.SoundCategory.GroundLevelSounds );

                                    Duel_GetIndex( lEnemy[iIndexE].m_v2Position, "Enemy" );
                                }
                                else 
                                {
                                    AddParticleEffect( lEnemy[iIndexE].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lDwarf[iIndexD].m_iDirection ), 0f, 0f );
                                    AddDynamicEffect( lEnemy[iIndexE].m_v2Position, 0, "DamageNormal", iDamage ); 
                                }
                                    
                                SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "Slice", SoundSystem.SoundCategory.GroundLevelSounds );
                            }
                            else 
                            {
                                if ( lBackStab[i].m_sEnemyCategory == "Boss" ) { AddDynamicEffect( lEnemy[iIndexE].m_v2Position, 0, "MissBoss" ); }
                                else { AddDynamicEffect( lEnemy[iIndexE].m_v2Position, 0, "Miss" ); }
                                SoundSystem_PlaySound( lDwarf[iIndexD].m_v2Position, "DwarfAttackMiss", SoundSystem.SoundCategory.GroundLevelSounds );
                            }

                            /* Dead */
                            if ( iEnemyHP <= 0 )
                            {
                                // A kill ends the backstab, and the dwarf is released after the
                                // score, experience and kill calls for the enemy's category.
                                bDelete = true;
                                if ( lBackStab[i].m_sEnemyCategory == "Minion" )
                                { resources.m_iScoreMinionKills += 1; AddParticleEffect( lEnemy[iIndexE].m_v2Position * 58f + v2StdOffset, "Minion Death Explosion", 0f, 0f, 0f ); Duel_GrantExp( iIndexE ); KillEnemy( iIndexE ); }
                                else if ( lBackStab[i].m_sEnemyCategory == "Boss" ) 
                                { resources.m_iScoreBossKills += 1; Duel_GrantExp( iIndexE ); KillBoss( iIndexE ); City_AddExp(); }
                                else { AddParticleEffect( lEnemy[iIndexE].m_v2Position * 58f + v2StdOffset, "Minion Death Explosion", 0f, 0f, 0f ); Duel_GrantExp( iIndexE ); KillEnemy( iIndexE ); }

                                lDwarf[iIndexD].m_iAction = -2;
                            }
                            else { lEnemy[iIndexE].m_iHP = iEnemyHP; }

                            /* Deduct dwarf action and delete duel */
                            if ( bDelete )
                            {
                                if ( iEnemyHP > 0 ) lEnemy[iIndexE].m_iAction = -2;
                                RemoveElement_BackStab( i-- );
                                continue;
                            }
                        }

                        /* Enemy Attacks */
                        if ( lBackStab[i].m_sBackStabber == "Enemy" && lBackStab[i].m_iBackStabProgress == 20 ) { lEnemy[iIndexE].m_iAnimation = 0; lEnemy[iIndexE].m_sAnimation = "Attack"; }
                        // An enemy striker's blow lands when progress reaches 0 or below, 20 calls
                        // after its Attack animation starts at 20, and progress then resets to
                        // 100.
                        if ( lBackStab[i].m_sBackStabber == "Enemy" && lBackStab[i].m_iBackStabProgress <= 0 )
                        {
                            bool bDelete = false;

                            lBackStab[i].m_iBackStabProgress = 100;                                

                            /* Enemy Attacks */
                            if ( randomizer.Next( 100 ) < iEnemyToHit - lDwarf[iIndexD].m_iEvasion / 2 )
                            {
                                // Same roll with halved dwarf evasion and the same attack plus
                                // Next( attack / 5 ) damage as the other enemy blows, with no
                                // difficulty multiplier.
                                int iDamage = lEnemy[iIndexE].m_iAttack + randomizer.Next( lEnemy[iIndexE].m_iAttack / 5 );
                                lDwarf[iIndexD].m_iHP -= iDamage;
                                lDwarf[iIndexD].m_iIsHit = 10;
                                AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "DamageNormal", iDamage );
                                AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Hurt Stars", Convert.ToSingle( lEnemy[iIndexE].m_iDirection ), 0f, 0f );

                                SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "Slice", SoundSystem.SoundCategory.GroundLevelSounds );
                                SoundSystem_PlaySound( lEnemy[iIndexE].m_v2Position, "DwarfHit", SoundSystem.SoundCategory.GroundLevelSounds );
                            }
                            else { AddDynamicEffect( lDwarf[iIndexD].m_v2Position, 0, "Miss" ); }    
                                 
                            if ( lDwarf[iIndexD].m_iHP <= 0 ) 
                            {
                                bDelete = true;
                                AddParticleEffect( lDwarf[iIndexD].m_v2Position * 58f + v2StdOffset, "Dwarf Death Explosion", 0f, 0f, 0f );
                                // A Zombie striker raises a new zombie from the dead dwarf, with
                                // the same HP and experience rules as in the duel.
                                if ( lEnemy[iIndexE].m_sEnemyType == "Zombie" )
                                {
                                    AddElement_Enemy( lDwarf[iIndexD].m_v2Position, 0, "Zombie", 1 );
                                    if ( lEnemy[iIndexE].m_iHP > lEnemy[iIndexE].m_iMaxHP / 20 )
                                    {
                                        lEnemy[lEnemy.Count - 1].m_iHP = lEnemy[iIndexE].m_iHP / 2;
                                    }
                                    lEnemy[lEnemy.Count - 1].m_iExpWorth /= 2;
                                }
                                KillDwarf( iIndexD ); 
                            }


                            /* Delete duel */
                            if ( bDelete )
                            {
                                // The enemy is released only while its HP copy from the start of
                                // the call is above 0, and then the backstab record is removed.
                                if ( iEnemyHP > 0 ) { lEnemy[iIndexE].m_iAction = -2; }
                                RemoveElement_BackStab( i-- );
                            }
                        }
                    }
                }
            }

        }
    }
}
