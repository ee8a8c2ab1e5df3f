using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum Operation
  {
    // An operation for account login
    LOGIN = 0,
    // An operation for client synchronization
    SYNC = 1,
    // An operation for challenge synchronization
    SYNC_CHALLENGE_EVENT = 2,
    // An operation for profile update
    UPDATE_PROFILE = 3,
    // An operation for car purchase
    PURCHASE_CAR = 4,
    // An operation for car customization
    PLAYER_CAR_CUSTOMIZE = 6,
    // An operation called when the player is ready to race
    RACE_PREPARE = 7,
    // An operation called when the race starts on client
    RACE_START = 8,
    // An operation called with race results
    RACE_END = 9,
    // An operation for sending indivivual mail messages
    SEND_MAIL = 10,
    // An operation for reading mails
    SYNC_MAIL = 11,
    // An operation for checking mail sending permissions
    CHECK_MAIL = 12,
    // An operation for making requests to the leaderboard service
    LEADERBOARD = 13,
    // An operation for car gearbox tuning
    PLAYER_CAR_GEARBOX_TUNING = 14,
    // An operation for consumable purchase
    PURCHASE = 15,
    // An operation for car class tier transition
    PLAYER_CAR_TRANSITION = 16,
    PROMOTER_CREW_REQUEST = 17,
    MANAGER_CREW_BUY_POINTS = 18,
    RACER_CREW_USE = 19,
    // An operation returning player's clan attributes
    GET_CURRENT_CLAN_STATS = 20,
    // An operation for the password recovery email
    PASSWORD_RECOVERY = 21,
    // An operation for engine repair
    ENGINE_REPAIR = 22,
    // An operation for car upgrade
    PLAYER_CAR_UPGRADE = 23,
    // An operation for car upgrade sale
    PLAYER_CAR_UPGRADE_SALE = 24,
    // An operation for purchasing additional inventory slot
    INVENTORY_PURCHASE_SLOT = 25,
    // An operation for selling items from inventory
    INVENTORY_SALE = 26,
    // Operation for getting the video ad offer from the server
    VIDEO_OFFER = 27,
  }
}
