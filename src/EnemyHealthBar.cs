/*
 * Shows or hides the bar each frame following the parent EnemyAI's showHealthBar flag, and writes
 * current over max health into the shader's _Fill value through a property block, leaving the
 * shared material unchanged.
 */
using UnityEngine;

public class EnemyHealthBar : MonoBehaviour
{
	private MaterialPropertyBlock matBlock;
	private MeshRenderer meshRenderer;
	private EnemyAI enemyAI;

    private void Awake()
    {
		meshRenderer = GetComponent<MeshRenderer>();
		matBlock = new MaterialPropertyBlock();
		enemyAI = GetComponentInParent<EnemyAI>();
		UpdateHealthBar();
	}

    private void Update()
    {
		if (enemyAI.showHealthBar)
        {
			meshRenderer.enabled = true;
			UpdateHealthBar();
		}
		else
        {
			meshRenderer.enabled = false;
        }
    }

    private void UpdateHealthBar()
    {
		meshRenderer.GetPropertyBlock(matBlock);
		// Example: 30 of 120 health gives a fill of 0.25.
		matBlock.SetFloat("_Fill", ((float)enemyAI.currentHealth/(float)enemyAI.maxHealth));
		meshRenderer.SetPropertyBlock(matBlock);
	}
}
