/*
 * Hides a collectible as soon as a Player-tagged collider enters its trigger, then plays a sound
 * and removes the object.
 */
using UnityEngine;

public class vPickupItem : MonoBehaviour
{
    private AudioSource _audioSource;

    private bool _collected;

    public AudioClip _audioClip;

    public GameObject _particle;
 
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!_collected && other.CompareTag("Player"))
        {
            _collected = true;
            foreach (Renderer _renderer in GetComponentsInChildren<Renderer>())
            {
                _renderer.enabled = false;
            }
            _audioSource.PlayOneShot(_audioClip);
            // The delay equals the clip length, so a 2 s clip finishes playing before the object
            // and its AudioSource are destroyed.
            Destroy(gameObject, _audioClip.length);
        }
    }
}
