/*
 * Lists the playable environments with scene name, entry costs, rewards and XP, in an asset loaded
 * lazily from Resources. Scene.LoadEnvironment indexes Envs with MainManager's EnvSelectedNumber,
 * which Scene.Load sets from an Environments value cast to int. The array order therefore has to
 * follow that enum.
 */
using UnityEngine;
using System;

/// <summary>
/// 
/// Environment DataBase
/// 
/// </summary>
[CreateAssetMenu(menuName = "Environment DataBase")]
public class EnvironmentDB : ScriptableObject
{

    static EnvironmentDB instance;

    public EnvClass[] Envs;

    public static EnvironmentDB Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<EnvironmentDB>("DataBases/EnvironmentDB");
            }
            return instance;
        }
    }

    /// <summary>
    /// 
    /// Envirnment Class
    /// 
    /// </summary>
    [Serializable]
    public class EnvClass
    {
        public string Name;
        public string FarsiName;
        /// <summary>
        /// Loaded additively by this name, so it must name a scene included in the build.
        /// </summary>
        public string SceneName;
        public Environments Type;
        public Sprite MyIcon;
        public int EntryCoin;
        public int OfflineEntryCoin;

        public int[] Rewards;

        public int[] Xp;
    }
}
