/*
 * Loads numberSkin skin prefabs from Resources by index. On request, it instantiates one as a
 * child, disables the child's animator and gives its avatar to this object's animator.
 */
using System.Collections.Generic;

using UnityEngine;

public class WorldPlayerSkinManager : MonoBehaviour
{
    [SerializeField] private int numberSkin = 16;
    [SerializeField] private List<WorldPlayerSkin> skins;
    private Animator childAnimator;
    private GameObject playerSkin;
    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
        LoadResources();
    }

    private void LoadResources()
    {
        skins.Clear();
        // Each path is the resource prefix followed by the index, and a missing prefab adds null
        // to the list.
        for (int i = 0; i < numberSkin; i++)
        {
            var player = Resources.Load<WorldPlayerSkin>(DraneTia.Constants.RESOURCE_PATH + i);
            skins.Add(player);
        }
    }

    public void ChangeToSkin(int index)
    {
        // Handles a call that arrives before Start has loaded the list.
        if (skins.Count == 0)
        {
            animator = GetComponent<Animator>();
            LoadResources();
        }
        // Wraps the index; for example, 17 with 16 skins picks skin 1.
        index %= numberSkin;
        if (playerSkin != null)
        {
            Destroy(playerSkin);
        }
        playerSkin = Instantiate(skins[index].gameObject);
        childAnimator = playerSkin.GetComponent<Animator>();
        playerSkin.transform.parent = this.gameObject.transform;
        playerSkin.transform.position = this.gameObject.transform.position;
        childAnimator.enabled = false;
        animator.avatar = childAnimator.avatar;
    }
}
