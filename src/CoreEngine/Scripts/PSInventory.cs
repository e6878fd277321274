/*
 * Counts items by name for one named inventory, seeded in Awake from two parallel serialized
 * lists. Add, Remove and SetValue change counts and then raise
 * PSEngineNotifications.ResourceChanged. SetValueSilently and the private helpers change counts
 * without notifying. Negative amounts are rejected, a removal past zero throws and leaves the
 * count as it was, and a count that reaches exactly zero through Remove drops its entry.
 * GetBlobDataToSave and RestoreFromBlobData convert to and from a Hashtable for the save-blob
 * interfaces, with the inventory name serving as the unique identifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ixlaria {
	public class PSInventory : MonoBehaviour, IUserBlobCallbacks, IUserBlobCallbacksUniqueIdentifier{

        public string UniqueIdentifier
        {
            get { return GetName(); }
        }

		[SerializeField]
		private string _name;
		[SerializeField]
		private List<string> _initialKeys;
		[SerializeField]
		private List<long> _initialValues;
        private Dictionary<string, long> _inventory;

        /// <summary>
        /// Exposes the live dictionary, not a copy. Adding a new item while a caller enumerates it
        /// makes the enumeration throw InvalidOperationException.
        /// </summary>
        public IEnumerable<KeyValuePair<string, long>> Items
        {
            get { return _inventory; }
        }


		void Awake() {
			_inventory = new Dictionary<string, long>();
            int count = 0;

            // The dictionary is created before this check, so an inventory with no initial items
            // still works. Values are read by position, so _initialValues needs at least as many
            // entries as _initialKeys, or the indexer throws ArgumentOutOfRangeException.
            if (_initialKeys == null || _initialKeys.Count == 0)
                return;

            foreach( string itemName  in _initialKeys )
            {
                long amount = _initialValues[count];
                // This goes through _SilentAdd, so a name listed twice is summed: keys [gold,
                // gold] with values [5, 3] start gold at 8. No ResourceChanged is raised during
                // Awake.
                _SilentAdd(itemName, amount);
                count++;
            }


		}

		// Update is called once per frame
		void Update () {
		
		}
	    public string GetName() {
			return _name;
		}

        public void Add(string itemName, long amount) {
            _SilentAdd(itemName, amount);
            // The event gets the total after adding and the added amount: 10 gold plus 5 raises
            // (name, gold, 15, 5).
            PSEngineNotifications.RaiseResourceChanged(_name, itemName, _inventory[itemName], amount );
        }
        public void SetValue(string itemName, long amount)
        {
            SetValueSilently(itemName, amount);
            // Passes the new value as both the amount and the delta argument.
            PSEngineNotifications.RaiseResourceChanged(_name, itemName, _inventory[itemName], amount);
        }

        public void SetValueSilently(string itemName, long amount)
        {
            Debug.Log("SetValueSilently " + itemName + " " + amount);
            if (itemName == null)
                throw new ArgumentNullException("amount");
            if (amount < 0)
                throw new ArgumentOutOfRangeException("itemName", "must be a positive value");
            // Unlike Remove, setting 0 keeps the entry with a zero count instead of deleting it.
            // GetCount returns 0 either way.
            if (_inventory.ContainsKey(itemName))
            {
                Debug.Log("set inventory " + itemName + " " + amount);
                _inventory[itemName]  = amount;
            }
            else
            {
                Debug.Log("create and set inventory " + itemName + " " + amount);
                _inventory.Add(itemName, amount);
            }
        }


        public void Remove(string itemName, long amount) {
            // Throws before raising anything if the item is missing or has too few. After a
            // successful removal, the entry may already be gone because its count hit zero, which
            // is why the event then reports 0. Example: with 5 gold, Remove 5 raises (name, gold,
            // 0, -5), and Remove 2 raises (name, gold, 3, -2).
            _SilentRemove(itemName, amount);
            if (_inventory.ContainsKey(itemName))
            {
                PSEngineNotifications.RaiseResourceChanged(_name, itemName, _inventory[itemName], -amount);
            }
            else
            {
                PSEngineNotifications.RaiseResourceChanged(_name, itemName, 0, -amount);
            }
             

        }


		public long GetCount(string itemName) {
            if (itemName == null)
                throw new ArgumentNullException("itemName");

            // A missing item counts as 0 rather than throwing, which lets CheckInventory treat
            // unknown items as absent.
            long value = 0;

            if ( _inventory.ContainsKey(itemName) )
            {
                value = _inventory[itemName];
            }

			return value;
		}
	    
        public List<string> GetAllItems()
        {
            // Returns a copy of the keys, so the inventory can change while the caller iterates
            // the list.
            return new List<string>(_inventory.Keys);
        }

        private void _SilentAdd(string itemName, long amount)
        {
            if (itemName == null)
                throw new ArgumentNullException("amount");
            if (amount < 0)
                throw new ArgumentOutOfRangeException("itemName", "must be a positive value");
            // Adding 0 to a missing name creates an entry with count 0.
            if (_inventory.ContainsKey(itemName))
            {
                _inventory[itemName] += amount;
            }
            else
            {
                _inventory.Add(itemName, amount);
            }


        }

        private void _SilentRemove(string itemName, long amount)
        {
            if (itemName == null)
                throw new ArgumentNullException("amount");

            if (amount < 0)
                throw new ArgumentOutOfRangeException("itemName", "must be a positive value");

            long balance = 0;
            if (_inventory.ContainsKey(itemName))
            {
               
                balance = _inventory[itemName];
            }
            else
            {
                throw new InvalidOperationException( itemName + " not found in inventory." );
            }

            balance -= amount;

            // Example: from a balance of 5, removing 2 stores 3, and removing 5 deletes the entry.
            // Removing 7 leaves -2 and throws, and the message shows the unchanged count 5.
            if ( balance > 0 )
            {
                _inventory[ itemName ] = balance;
            }
            else if ( balance == 0 )
            {
                _inventory.Remove( itemName );
            }
            else
            {
                throw new InvalidOperationException( "Inventory contains " + _inventory[itemName] + " " + itemName + " items.  Cannot remove " + amount + "." );
            }

            return;
        }


        public bool CheckInventory( IEnumerable<KeyValuePair<string, long>> itemsList )
        {
            // Checks each pair on its own against the current count. An empty list returns true. A
            // name listed twice is compared twice against the full count, not against the sum of
            // both entries.
            foreach ( KeyValuePair<string, long> item in itemsList )
            {
                if ( GetCount( item.Key ) < item.Value )
                {
                    return false;
                }
            }

            return true;
        }


        public bool DeductInventory( IEnumerable<KeyValuePair<string, long>> itemsList )
        {
            // Everything is checked first, so a short item stops the whole deduction before any
            // removal. itemsList is then enumerated a second time, and each Remove raises its own
            // ResourceChanged. If a name appears twice, the check can pass and a later Remove can
            // still throw after earlier removals have taken effect.
            if ( CheckInventory( itemsList ) )
            {
                foreach ( KeyValuePair<string, long> item in itemsList )
                {
                    Remove( item.Key, item.Value );
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        public Dictionary<string, long> GetInventoryList()
        {
            // Returns the live dictionary, so changes made through it skip the negative checks and
            // raise no events.
            return _inventory;

        }
        public Hashtable GetBlobDataToSave()
        {
            Hashtable data = new Hashtable();

            foreach( KeyValuePair<string,long> item in _inventory )
            {
                // Values are stored as boxed long.
                data.Add( item.Key, item.Value );
            }
            return data;
        }

        public void RestoreFromBlobData(Hashtable membersAndValues)
        {
          
            _inventory.Clear();
            IDictionaryEnumerator en = membersAndValues.GetEnumerator();
            while (en.MoveNext())
            {
                
                // Each value must be a boxed float, because unboxing any other boxed type, a long
                // for example, throws InvalidCastException. The float step also rounds counts
                // above 16777216 (2^24), so 16777217 becomes 16777216. A non-string key becomes
                // null through as, and Dictionary.Add then throws. Because Clear ran first, a
                // failure leaves only the entries added so far.
                _inventory.Add(en.Key as string, (long)((float)en.Value));
            }
            
        }
    }
}
