/*
 * A collectible that shows a random sprite, animates every frame, and, when a collider tagged
 * "Player" enters its trigger, sets the shared game instance's isFound flag and deactivates
 * itself. In billboard mode it only turns the sprite toward the main camera; otherwise it can bob
 * between two heights and spin.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour
{
    private Game3DScript GS;

    public Sprite[] variants;
    public SpriteRenderer renderer;

    public PickUpItemsSpawn ItemSpawn;

    public bool isBillBoard;
    [Header("InstantAnimations")]
    public bool isRotate;
    public float speedRotate;
    public bool isMoved;
    public float speedMove;
    private Vector3 direction;

    public float minHeight;
    public float maxHeight;

    private Camera mainCamera;

    void Start()
    {
        GS = Game3DScript.Instance;
        mainCamera = Camera.main;
        // Integer Random.Range excludes the maximum, so three variants yield index 0, 1 or 2; an
        // empty array throws here.
        renderer.sprite = variants[Random.Range(0, variants.Length)];
    }

    void Update()
    {
        AnimationSprite2d();
    }

    void AnimationSprite2d()
    {
        if (isBillBoard)
        {
            renderer.transform.LookAt(mainCamera.transform);
        }
        else
        {
            if (isMoved)
            {
                // Direction starts as zero, so bobbing begins only once the height reaches a
                // limit; between limits the last direction is kept.
                if (transform.localPosition.y <= minHeight)
                {
                    direction = Vector3.up;
                }
                else if (transform.localPosition.y >= maxHeight)
                {
                    direction = Vector3.down;
                }
                transform.Translate(direction * Time.deltaTime * speedMove);
            }

            if (isRotate)
            {
                transform.Rotate(Vector3.up, speedRotate * Time.deltaTime);
            }
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            PickItem();
        }
    }

    private void OnTriggerStay(Collider col)
    {
    }

    void PickItem()
    {
        GS.isFound = true;
        // Deactivating stops Update and further trigger callbacks.
        gameObject.SetActive(false);
    }
}
