using UnityEngine;

namespace Zenvarex.Entities.Enemies
{
    public class EnemyController : MonoBehaviour
    {
        [SerializeField] private float maxHealth = 100f;

        public float CurrentHealth { get; set; }

        private void Awake()
        {
            CurrentHealth = maxHealth;
        }
    }
}
