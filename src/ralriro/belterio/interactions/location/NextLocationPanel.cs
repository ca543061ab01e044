using ralriro.belterio.db;
using ralriro.belterio.managers;
using UnityEngine;
using UnityEngine.Events;

namespace ralriro.belterio.interactions.location
{
}
