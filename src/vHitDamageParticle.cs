/*
 * Spawns a hit particle at the hit's position and rotation, using the first custom effect whose
 * name matches the hit's name, or else the default prefab. Hits on an object tagged Enemy also set
 * a static TimeController flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class vHitDamageParticle : MonoBehaviour
{
    public GameObject defaultHitEffect;
    public List<HitEffect> customHitEffects = new List<HitEffect>();

    public void TriggerHitParticle(HitEffectInfo hitEffectInfo)
    {
        if (string.IsNullOrEmpty(hitEffectInfo.hitName))
        {
            if (defaultHitEffect != null)
            {
                Instantiate(defaultHitEffect, hitEffectInfo.position, hitEffectInfo.rotation);
            }
        }
        else
        {
            // Entries without a prefab are skipped, so a later entry with the same name can still
            // match.
            HitEffect customHitEffect = customHitEffects.Find(effect => effect.hitName.Equals(hitEffectInfo.hitName) && effect.hitPrefab != null);
            if (customHitEffect != null)
            {
                Instantiate(customHitEffect.hitPrefab, hitEffectInfo.position, hitEffectInfo.rotation);
            }
            else if (defaultHitEffect != null)
            {
                Instantiate(defaultHitEffect, hitEffectInfo.position, hitEffectInfo.rotation);
            }
        }
        // This runs even when no prefab was spawned.
        if (tag == "Enemy")
        {
            TimeController.isPicked = true;
        }
    }
}
