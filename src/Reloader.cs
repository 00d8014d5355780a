/*
 * Gives the player a ball when this object is clicked while the player stands within 4 units.
 */
using UnityEngine;

public class Reloader : MonoBehaviour {

    Player player;

    void Start () {
        player = FindObjectOfType<Player>();
    }

    void OnMouseUpAsButton () {
        if (Vector3.Distance(transform.position, player.transform.position) < 4) {
            player.Reload();
        }
    }
}
