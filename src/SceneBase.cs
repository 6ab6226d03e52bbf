using UnityEngine;

namespace BonsaiFramework
{
    /// <summary>
    /// Base of the scene roots (SceneTitle, SceneLobby, SceneGame, SceneRaid); scenes override
    /// Awake and call base.Awake() first.
    /// </summary>
    public class SceneBase : MonoBehaviour
    {
        public virtual void Awake()
        {
        }
    }
}
