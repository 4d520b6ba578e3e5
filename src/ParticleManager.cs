using UnityEngine;

// Effects have no particle assets here: each is a blank object with a ParticleSystem, named after it.
public class ParticleManager
{
    private static ParticleManager s_Instance;

    public static ParticleManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new ParticleManager();
            }
            return s_Instance;
        }
    }

    public GameObject GetParticle(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleSystem>().Play();
        return go;
    }
}
