/*
 * Damages a BallBase that touches this object, looking on the other object, then its children,
 * then its parents. A ball in reflect mode takes half damage by integer division, so damage 1
 * deals 0 and damage 9 deals 4. A trigger contact leaves this object alive, while a collision with
 * a ball destroys it.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour 
{
	public int damage = 1;

	void OnTriggerEnter2D(Collider2D col) 
	{
		BallBase _ball = col.GetComponent<BallBase>();

		if (_ball == null)
		{
			_ball = col.GetComponentInChildren<BallBase>();

			if (_ball == null)
			{
				_ball = col.GetComponentInParent<BallBase>();
			}
		}

		if(_ball != null) 
		{
			if (_ball.isReflectMode)
			{
				_ball.HitMe(damage / 2);
			}
			else
			{
				_ball.HitMe(damage);
			}
		}
    }

	void OnCollisionEnter2D(Collision2D other)
    {
		BallBase _ball = other.gameObject.GetComponent<BallBase>();

        if (_ball == null)
        {
            _ball = other.gameObject.GetComponentInChildren<BallBase>();

            if (_ball == null)
            {
                _ball = other.gameObject.GetComponentInParent<BallBase>();
            }
        }

        if (_ball != null)
        {
            if (_ball.isReflectMode)
            {
                _ball.HitMe(damage / 2);
            }
            else
            {
                _ball.HitMe(damage);
            }

			Destroy(gameObject);
        }
    }
}
