/*
 * Network message carrying a single TankArea. Serialize writes it as a 16-bit integer, and
 * Deserialize reads one back in the same form.
 */
using BRIBEVEL.Modules;
using UnityEngine.Networking;
using UnityEngine;

namespace TankNetwork
{
    public class HitAreaEvent : MessageBase
    {
        public TankController.TankArea hitArea;

        public override void Deserialize(NetworkReader reader)
        {
            hitArea = (TankController.TankArea)reader.ReadInt16();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((short)hitArea);
        }
    }
}
