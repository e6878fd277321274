using System.Collections.Generic;

namespace Ixlaria
{
    // Handlers of the engine and game notifications about items.
    public delegate void ItemIdHandler( string itemId );

    public delegate void ItemIdsHandler( HashSet<string> ids );

    public delegate void ItemIdEventHandler( string id, string eventId );

    public delegate void IdEventRewardsHandler( string itemId, string eventId, Dictionary<string, int> rewards );
}
