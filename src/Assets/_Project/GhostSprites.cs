/*
 * Leaves a fading trail of sprite copies behind a target renderer. While isEnable is on, Update
 * spawns a ghost every spawnInterval seconds that copies the target's current sprite, position and
 * rotation. It then fades every ghost's alpha to zero over lifeTime and deactivates it. Ghosts
 * live in one pooled list: Spawn reuses them, OnDisable hides them and OnDestroy destroys them.
 * Because ghosts have no parent, they stay where they were spawned while the target moves on.
 */
using System.Collections.Generic;
using UnityEngine;

public class GhostSprites : MonoBehaviour
{
    /// <summary>
    /// Pool entry that pairs a ghost renderer with the seconds since it was shown; an inactive
    /// GameObject marks a free entry.
    /// </summary>
    class Ghost
    {
        public SpriteRenderer renderer;
        public float age;
    }

    [SerializeField]
    private SpriteRenderer targetRenderer;
    [SerializeField]
    private Color ghostColor = new Color(1f, 1f, 1f, 0.5f);
    [SerializeField]
    private float spawnInterval = 0.04f;
    [SerializeField]
    private float lifeTime = 0.25f;

    private bool enable;
    private float spawnTime;
    private List<Ghost> ghosts = new List<Ghost>();

    public bool isEnable
    {
        get
        {
            return enable;
        }
        set
        {
            enable = value;
            // The timer resets on every set, so the first ghost appears a full interval after the
            // trail is turned on.
            spawnTime = 0f;
        }
    }

    public Color color
    {
        get
        {
            return ghostColor;
        }
        set
        {
            ghostColor = value;
        }
    }

    private void Awake()
    {
        // Runs only when nothing was assigned in the Inspector; it takes the first SpriteRenderer
        // on the parent or any of its descendants.
        if (targetRenderer == null && transform.parent != null)
        {
            targetRenderer = transform.parent.GetComponentInChildren<SpriteRenderer>();
        }
    }

    private void Update()
    {
        if (enable && targetRenderer)
        {
            spawnTime += Time.deltaTime;
            // At most one ghost spawns per frame and the remainder carries over, so with 0.1 s
            // frames and a 0.04 s interval the backlog grows 0.06, 0.12 and so on.
            if (spawnTime >= spawnInterval)
            {
                spawnTime -= spawnInterval;
                Spawn();
            }
        }

        for (int i = 0; i < ghosts.Count; i++)
        {
            Ghost ghost = ghosts[i];
            if (!ghost.renderer || !ghost.renderer.gameObject.activeSelf)
                continue;

            ghost.age += Time.deltaTime;
            if (ghost.age >= lifeTime)
            {
                ghost.renderer.gameObject.SetActive(false);
                continue;
            }

            Color c = ghostColor;
            // Alpha falls linearly; with a ghostColor alpha of 0.5 and a lifeTime of 0.25, a ghost
            // aged 0.1 s gets 0.5 × 0.6 = 0.3.
            c.a = ghostColor.a * (1f - ghost.age / lifeTime);
            ghost.renderer.color = c;
        }
    }

    private void OnDisable()
    {
        foreach (Ghost ghost in ghosts)
        {
            if (ghost.renderer)
            {
                ghost.renderer.gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        foreach (Ghost ghost in ghosts)
        {
            if (ghost.renderer)
            {
                Destroy(ghost.renderer.gameObject);
            }
        }
        ghosts.Clear();
    }

    void Spawn()
    {
        Ghost ghost = null;
        for (int i = 0; i < ghosts.Count; i++)
        {
            if (ghosts[i].renderer && !ghosts[i].renderer.gameObject.activeSelf)
            {
                ghost = ghosts[i];
                break;
            }
        }

        if (ghost == null)
        {
            ghost = new Ghost();
            ghost.renderer = new GameObject("Ghost").AddComponent<SpriteRenderer>();
            ghosts.Add(ghost);
        }

        ghost.age = 0f;
        ghost.renderer.gameObject.SetActive(true);
        ghost.renderer.sprite = targetRenderer.sprite;
        ghost.renderer.color = ghostColor;

        Transform ghostTrans = ghost.renderer.transform;
        ghostTrans.position = targetRenderer.transform.position;
        ghostTrans.rotation = targetRenderer.transform.rotation;
        // Copying the parent's scale keeps the ghost's size and flip in step with the parent;
        // without a parent, a reused ghost keeps its last scale.
        if (transform.parent != null)
        {
            ghostTrans.localScale = transform.parent.localScale;
        }
    }
}
