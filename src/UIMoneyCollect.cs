/*
 * Spawns a copy of moneyTemplate each time the EnemyDeath global event fires with an enemy
 * transform, and listens only while this component is enabled.
 */
using UnityEngine;

public class UIMoneyCollect : MonoBehaviour
{
    public GameObject moneyTemplate;

    public void OnEnable() {
        vp_GlobalEvent<Transform>.Register( "EnemyDeath", new vp_GlobalCallback<Transform>( OnEnemyDeath ) );
    }

    private void OnEnemyDeath( Transform arg1 ) {
        // Each copy is sent the dead enemy's transform through SetOriginT and is placed under the
        // template's parent with the template's scale.
        if( moneyTemplate ) {
            GameObject go = GameObject.Instantiate( moneyTemplate );
            go.SendMessage( "SetOriginT", arg1 );
            go.transform.SetParent( moneyTemplate.transform.parent );
            go.transform.localScale = moneyTemplate.transform.localScale;
        }
    }

    public void OnDisable() {
        vp_GlobalEvent<Transform>.Unregister( "EnemyDeath", new vp_GlobalCallback<Transform>( OnEnemyDeath ) );
    }
}
