using System.Collections;

namespace Ixlaria
{
    // Something whose state is saved in and restored from the user blob.
    public interface IUserBlobCallbacks
    {
        Hashtable GetBlobDataToSave();

        void RestoreFromBlobData( Hashtable membersAndValues );
    }

    public interface IUserBlobCallbacksUniqueIdentifier
    {
        string UniqueIdentifier { get; }
    }
}
