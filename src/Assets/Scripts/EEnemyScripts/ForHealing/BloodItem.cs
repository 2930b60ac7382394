/*
 * Healing pickup that starts dimmed and inert each time it is enabled, and becomes touchable once
 * GameLogic runs On at the next enemy turn. When touched after that, it heals a ball by 0.03,
 * spawns a blood effect, plays a sound and deactivates itself until it is enabled again.
 */
using UnityEngine;

public class BloodItem : MonoBehaviour
{
    [SerializeField]
    private GameObject bloodParticleSrc;
    [SerializeField]
    private new Collider2D collider2D;
    private SpriteRenderer[] spriteRenderers;

    [SerializeField]
    private BlinkColorSprite blink;

    private void Awake()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }

    private void OnEnable()
    {
        foreach (var item in spriteRenderers)
        {
            item.color = myColor.GetColor(77, 77, 77, 255);
        }
        blink.enabled = false;
        collider2D.enabled = false;
        // Without a GameLogic instance the item stays inert until something else calls On.
        if (GameLogic.Instance != null)
        {
            GameLogic.Instance.AddNextEnemyTurn(On);
        }
    }
    public void On()
    {
        foreach (var item in spriteRenderers)
        {
            item.color = Color.white;
        }
        blink.enabled = true;
        collider2D.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        BallBase ball = other.gameObject.GetComponent<BallBase>();
        // The particle, the sound and the deactivation happen for any collider that enters, but
        // only a ball gets the heal.
        if (ball != null)
        {
            ball.AddHeal(0.03f);
        }
        Instantiate(bloodParticleSrc, this.transform.position, Quaternion.identity);
        AudioManager.Instance.PlaySFX("Venom (DPS)");
        gameObject.SetActive(false);

    }
}
