/*
 * Singleton whose Init does nothing when called.
 */
using UnityEngine;
using Ixberex;
namespace SydaTia.Game
{
    public class ParkingLotController : TMonoSingleton<ParkingLotController>
    {
        #region Init
        public void Init()
        {

        }
        #endregion
    }
}
