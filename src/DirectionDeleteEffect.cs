/*
 * A singleton that holds delete-effect particle systems; its coroutine waits the given seconds and
 * neither method reads the effect number.
 */
using UnityEngine;
using System.Collections;

public class DirectionDeleteEffect : SingletonCustom<DirectionDeleteEffect> {

    public ParticleSystem[] mDeleteEffect;
    public IEnumerator _StartDeleteEffect(int _effectNo,float _waitTime)
    {
        yield return new WaitForSeconds (_waitTime);
    }
    public void StartDeleteEffect(int _effectNo)
    {
    }

}
