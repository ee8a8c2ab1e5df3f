// Stand-in for the game's server: one small method per Operation the client sends, answering from the State.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameServer
{
    using EVTELIX.Network.Thrift.Model;
    using EVTELIX.Util;
    using global::Thrift.Protocol;
    using global::Thrift.Transport;

    public class Handlers
    {
        readonly State s;
        SecureChannel channel;
        User u; // the session's user for the request being handled

        public Handlers(State state)
        {
            s = state;
        }

        // Request payload: the Operation byte, then the request struct (compact protocol); the answer is the response struct.
        public byte[] Handle(byte[] payload, SecureChannel secureChannel)
        {
            var input = new TCompactProtocol(new TStreamTransport(new MemoryStream(payload), null));
            var op = (Operation)input.ReadByte();
            lock (s)
            {
                channel = secureChannel;
                u = channel.Session?.User;
                if (u == null && op != Operation.LOGIN && op != Operation.PASSWORD_RECOVERY)
                    throw new InvalidOperationException(op + " without a session");
                TBase response = op switch
                {
                    Operation.LOGIN => Login(Read<LoginRequest>(input)),
                    Operation.SYNC => Sync(Read<SyncRequest>(input)),
                    Operation.SYNC_CHALLENGE_EVENT => SyncEvents(Read<ChallengeEventSyncRequest>(input)),
                    Operation.UPDATE_PROFILE => UpdateProfile(Read<UpdateProfileRequest>(input)),
                    Operation.PURCHASE_CAR => PurchaseCar(Read<PurchaseCarRequest>(input)),
                    Operation.PLAYER_CAR_CUSTOMIZE => Customize(Read<CustomizeRequest>(input)),
                    Operation.RACE_PREPARE => RacePrepare(Read<RacePrepareRequest>(input)),
                    Operation.RACE_START => RaceStart(Read<RaceStartRequest>(input)),
                    Operation.RACE_END => RaceEnd(Read<RaceEndRequest>(input)),
                    Operation.SEND_MAIL => SendMail(Read<SendMailRequest>(input)),
                    Operation.SYNC_MAIL => SyncMail(Read<SyncMailRequest>(input)),
                    Operation.CHECK_MAIL => CheckMail(Read<CheckMailRequest>(input)),
                    Operation.LEADERBOARD => Leaderboard(Read<LeaderboardRequest>(input)),
                    Operation.PLAYER_CAR_GEARBOX_TUNING => GearboxTune(Read<GearboxTuneRequest>(input)),
                    Operation.PURCHASE => Purchase(Read<PurchaseRequest>(input)),
                    Operation.PLAYER_CAR_TRANSITION => Transition(Read<TransitionRequest>(input)),
                    Operation.PROMOTER_CREW_REQUEST => CrewPromoter(Read<CrewPromoterRequest>(input)),
                    Operation.MANAGER_CREW_BUY_POINTS => CrewManager(Read<CrewManagerRequest>(input)),
                    Operation.RACER_CREW_USE => CrewRacer(Read<CrewRacerRequest>(input)),
                    Operation.GET_CURRENT_CLAN_STATS => ClanStats(Read<ClanStatsRequest>(input)),
                    Operation.PASSWORD_RECOVERY => PasswordRecovery(Read<PasswordRecoveryRequest>(input)),
                    Operation.ENGINE_REPAIR => RepairEngine(Read<EngineRepairRequest>(input)),
                    Operation.PLAYER_CAR_UPGRADE => Upgrade(Read<UpgradeRequest>(input)),
                    Operation.INVENTORY_PURCHASE_SLOT => PurchaseSlots(Read<InventoryPurchaseSlotRequest>(input)),
                    Operation.INVENTORY_SALE => SellItems(Read<InventorySaleRequest>(input)),
                    Operation.VIDEO_OFFER => VideoOffer(Read<VideoOfferRequest>(input)),
                    _ => throw new InvalidOperationException("Operation not served: " + op),
                };
                var output = new MemoryStream();
                response.Write(new TCompactProtocol(new TStreamTransport(null, output)));
                return output.ToArray();
            }
        }

        static T Read<T>(TProtocol input) where T : TBase, new()
        {
            var request = new T();
            request.Read(input);
            return request;
        }

        // --- helpers ---

        Profile Changed()
        {
            State.Touch(u);
            return u.Profile;
        }

        PlayerCar Car(long id) { return u.Cars.Items.FirstOrDefault(c => c.Id == id); }

        // Takes the price from the profile's funds, premium funds and consumables (checked by the game's Price); null when paid.
        ResponseError? Pay(Price price)
        {
            if (price == null) return null;
            var p = u.Profile;
            var profile = new EVTELIX.Profile(p, null, null);
            if (!price.IsEnoughFunds(profile)) return ResponseError.PURCHASE_NOT_ENOUGH_FUNDS;
            if (!price.IsEnoughPremiumFunds(profile)) return ResponseError.PURCHASE_NOT_ENOUGH_PREMIUM_FUNDS;
            if (!price.IsEnoughConsumables(profile)) return ResponseError.PURCHASE_NOT_ENOUGH_CONSUMABLES;
            p.Funds -= price.Amount;
            p.PremiumFunds -= price.PremiumAmount;
            foreach (var c in price.Consumables ?? new Dictionary<Consumable, int>())
            {
                int left = c.Value;
                foreach (var item in p.InventoryItems.Where(i => i.__isset.consumable && i.Consumable == c.Key && left > 0).ToList())
                {
                    int taken = Math.Min(left, item.Amount);
                    left -= taken;
                    item.Amount -= taken;
                    if (item.Amount == 0) p.InventoryItems.Remove(item);
                }
            }
            return null;
        }

        ChallengeEventSyncDetails Events(PlayerCar car)
        {
            if (!u.Events.TryGetValue(car.Id, out var details))
            {
                details = new ChallengeEventSyncDetails { Version = 1, AllEvents = new List<Event>
                {
                    NewEvent(EventType.TRAINING, Distance.DISTANCE_1_4, 0),
                    NewEvent(EventType.CAREER, Distance.DISTANCE_1_4, 100),
                    NewEvent(EventType.F2F, Distance.DISTANCE_1_8, 200),
                } };
                u.Events[car.Id] = details;
            }
            return details;
        }

        Event NewEvent(EventType type, Distance distance, int cost)
        {
            return new Event
            {
                Id = (int)s.NextId(), Type = type, State = EventState.ASSIGNED, Name = type.ToString(), Description = type + " race", Distance = distance,
                Surface = RoadSurfaceType.ASPHALT, TimeCreated = State.Now(), TimeToCompleteInSeconds = 86400, Race = 0, RaceCount = 3, Loss = 0, LossCount = 3,
                RaceCost = cost, UseOpponentCar = false, IsReactionEnabled = false, AssignedByPromoter = false, IsUnderground = false, RaceTrackIds = new List<int> { 1 },
            };
        }

        Event FindEvent(PlayerCar car, int id)
        {
            return car == null ? null : Events(car).AllEvents.FirstOrDefault(e => e.Id == id);
        }

        static int DefaultTime(Distance distance)
        {
            switch (distance)
            {
                case Distance.DISTANCE_1_8: return 9000;
                case Distance.DISTANCE_1_2: return 21000;
                case Distance.DISTANCE_1:
                case Distance.HALF_MILE: return 33000;
                default: return 14000;
            }
        }

        // A stock rival's run as the client records one (50 Hz ticks): the throttle held the second before the start, a shift at each even share of its time.
        static RaceDetails Recorded(Distance distance, int gears)
        {
            int start = global::Race.DEFAULT_START_TICK, time = DefaultTime(distance);
            return new RaceDetails { Distance = distance, RaceTime = time, PreparationFrames = new Dictionary<int, int> { [start - 50] = start },
                GearFrames = Enumerable.Range(1, gears - 1).Select(g => start + time / 20 * g / gears).ToList() };
        }

        // --- operations ---

        TBase Login(LoginRequest r)
        {
            User user;
            if (r.__isset.facebookAccessToken || r.Password == null || r.Password.Length == 0)
                return new LoginResponse { Error = ResponseError.AUTHENTICATION_ERROR };
            if (r.__isset.userId)
            {
                if (!s.Users.TryGetValue(r.UserId, out user) || !user.PasswordHash.SequenceEqual(r.Password))
                    return new LoginResponse { Error = ResponseError.AUTHENTICATION_ERROR };
            }
            else if (r.__isset.usernameOrEmail)
            {
                user = s.FindUser(r.UsernameOrEmail);
                if (user == null) return new LoginResponse { Error = ResponseError.USERNAME_UNKNOWN };
                if (!Password.RehashPassword(r.Password, user.Id).SequenceEqual(user.PasswordHash))
                    return new LoginResponse { Error = ResponseError.AUTHENTICATION_ERROR };
            }
            else
            {
                user = s.CreateUser(r.Password); // registration: the generated password, salted with the new id
            }
            channel.Session = s.CreateSession(user, channel.Secret, channel.Sequence);
            return new LoginResponse { SessionId = channel.Session.Id, UserId = user.Id };
        }

        TBase Sync(SyncRequest r)
        {
            return new SyncResponse
            {
                Time = State.Now(), Profile = u.Profile, Config = s.Config, Cars = s.Cars, PlayerCars = u.Cars, Pricelist = s.Pricelist, PurchaseProducts = s.Products,
                Bundles = new Bundles { Version = 1, Items = s.Bundles }, MailProfile = new MailProfile { Version = 1, HeaderSize = 64, BodySize = 1024 },
            };
        }

        TBase SyncEvents(ChallengeEventSyncRequest r)
        {
            var car = Car(r.PlayerCarId);
            if (car == null) return new ChallengeEventSyncResponse { Error = ResponseError.TECHNICAL_ERROR };
            return new ChallengeEventSyncResponse { Profile = u.Profile, SyncDetails = Events(car) };
        }

        TBase UpdateProfile(UpdateProfileRequest r)
        {
            var p = u.Profile;
            ResponseError? error = null;
            if (r.__isset.username)
            {
                if (r.Username == null || !Regex.IsMatch(r.Username, networkConstants.PATTERN_PLAYER_NAME)) error = ResponseError.UPDATE_PROFILE_USERNAME_INVALID;
                else if (Regex.IsMatch(r.Username, "^" + networkConstants.DEFAULT_PLAYER_NAME_PREFIX + "[0-9]+$") && r.Username != p.Username) error = ResponseError.UPDATE_PROFILE_USERNAME_FORBIDDEN;
                else if (s.FindUser(r.Username) is User other && other != u) error = ResponseError.UPDATE_PROFILE_USERNAME_IN_USE;
            }
            if (error == null && r.__isset.email && !string.IsNullOrEmpty(r.Email))
            {
                if (!Regex.IsMatch(r.Email, networkConstants.PATTERN_PLAYER_EMAIL)) error = ResponseError.UPDATE_PROFILE_EMAIL_INVALID;
                else if (s.FindUser(r.Email) is User other && other != u) error = ResponseError.UPDATE_PROFILE_EMAIL_IN_USE;
            }
            if (error == null && !string.IsNullOrEmpty(r.FacebookId) && s.Users.Values.Any(x => x != u && x.Profile.FacebookId == r.FacebookId))
                error = ResponseError.UPDATE_PROFILE_FACEBOOK_ID_IN_USE;
            if (error == null && r.__isset.newPasswordHash && p.PasswordSet
                && (r.OldPasswordHash == null || !Password.RehashPassword(r.OldPasswordHash, u.Id).SequenceEqual(u.PasswordHash)))
                error = ResponseError.AUTHENTICATION_ERROR;
            if (error != null) return new UpdateProfileResponse { Error = error.Value };

            if (r.__isset.username) p.Username = r.Username;
            if (r.__isset.email)
            {
                p.Email = r.Email;
                p.EmailConfirmed = false;
            }
            if (r.__isset.facebookId) p.FacebookId = r.FacebookId;
            if (r.__isset.newPasswordHash)
            {
                u.PasswordHash = Password.RehashPassword(r.NewPasswordHash, u.Id);
                p.PasswordSet = true;
            }
            if (r.__isset.clan)
            {
                p.Clan = r.Clan;
                p.ClanChangedTime = State.Now();
            }
            if (r.__isset.subscribedToMarketingBullshit) p.SubscribedToMarketingBullshit = r.SubscribedToMarketingBullshit;
            return new UpdateProfileResponse { Profile = Changed() };
        }

        TBase PurchaseCar(PurchaseCarRequest r)
        {
            var stock = s.StockCar(r.CarId);
            if (stock == null || !stock.Active) return new PurchaseCarResponse { Error = ResponseError.TECHNICAL_ERROR };
            if (r.__isset.name && (r.Name == null || !Regex.IsMatch(r.Name, networkConstants.PATTERN_PLAYER_CAR_NAME)))
                return new PurchaseCarResponse { Error = ResponseError.PLAYER_CAR_NAME_INVALID };
            var error = Pay(r.PurchasePrice ?? s.PriceOf(stock.Id));
            if (error != null) return new PurchaseCarResponse { Error = error.Value };
            var car = s.AddCar(u, stock, r.__isset.name ? r.Name : null);
            u.Profile.LastUsedPlayerCarId = car.Id;
            return new PurchaseCarResponse { Profile = Changed(), PlayerCars = u.Cars, PlayerCarId = car.Id };
        }

        TBase Customize(CustomizeRequest r)
        {
            var car = Car(r.PlayerCarId);
            if (car == null) return new CustomizeResponse { Error = ResponseError.TECHNICAL_ERROR };
            if (r.__isset.name && (r.Name == null || !Regex.IsMatch(r.Name, networkConstants.PATTERN_PLAYER_CAR_NAME)))
                return new CustomizeResponse { Error = ResponseError.PLAYER_CAR_NAME_INVALID };
            var error = Pay(r.CustomizationPrice);
            if (error != null) return new CustomizeResponse { Error = error.Value };
            if (r.__isset.name) car.Name = r.Name;
            if (r.__isset.customization) car.Customization = r.Customization;
            State.Touch(u, car);
            return new CustomizeResponse { Profile = Changed(), PlayerCars = u.Cars };
        }

        TBase Upgrade(UpgradeRequest r)
        {
            var car = Car(r.PlayerCarId);
            var blueprint = r.__isset.blueprintId ? u.Profile.InventoryItems.FirstOrDefault(i => i.Id == r.BlueprintId && i.UpgradeBlueprint != null) : null;
            if (car == null || (r.__isset.blueprintId && blueprint == null)) return new UpgradeResponse { Error = ResponseError.TECHNICAL_ERROR };
            var error = Pay(r.UpgradePrice);
            if (error != null) return new UpgradeResponse { Error = error.Value };
            if (!car.PurchasedUpgrades.TryGetValue(r.UpgradeCategory, out var units)) car.PurchasedUpgrades[r.UpgradeCategory] = units = new Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>();
            if (!units.TryGetValue(r.UpgradeUnit, out var upgrades)) units[r.UpgradeUnit] = upgrades = new Dictionary<int, PlayerCarUpgrade>();
            int id = r.UpgradeId;
            if (!r.__isset.upgradeId)
            {
                id = (int)s.NextId();
                upgrades[id] = blueprint != null
                    ? new PlayerCarUpgrade { Schema = blueprint.UpgradeBlueprint.Schema, PlusPoints = blueprint.UpgradeBlueprint.PlusPoints }
                    : new PlayerCarUpgrade { Schema = r.UpgradeSchema, PlusPoints = 0 };
                if (blueprint != null) u.Profile.InventoryItems.Remove(blueprint);
            }
            if (!car.ActiveUpgrades.TryGetValue(r.UpgradeCategory, out var active)) car.ActiveUpgrades[r.UpgradeCategory] = active = new Dictionary<UpgradeUnit, int>();
            active[r.UpgradeUnit] = id;
            State.Touch(u, car);
            return new UpgradeResponse { Profile = Changed(), PlayerCars = u.Cars, UpgradeId = id };
        }

        TBase GearboxTune(GearboxTuneRequest r)
        {
            var car = Car(r.PlayerCarId);
            if (car == null) return new GearboxTuneResponse { Error = ResponseError.TECHNICAL_ERROR };
            if (r.__isset.activeTuning)
            {
                // the car's details carry the tuning: the client rebuilds its screens and races from them
                car.ActiveTuning = r.ActiveTuning;
                car.Details = (car.Details ?? s.StockCar(car.CarId).Details).Clone();
                car.Details.FinalDrive = r.ActiveTuning.FinalDrive;
                car.Details.Gears = new List<int>(r.ActiveTuning.Gears);
            }
            if (r.__isset.tuningPresets) car.TuningPresets = r.TuningPresets;
            if (r.__isset.overRevLimiter) car.OverRevLimiter = r.OverRevLimiter; // the client sends the limit in rpm
            State.Touch(u, car);
            return new GearboxTuneResponse { PlayerCars = u.Cars };
        }

        TBase RacePrepare(RacePrepareRequest r)
        {
            var car = Car(r.PlayerCarId);
            var ev = FindEvent(car, r.EventId);
            if (ev == null || ev.State == EventState.COMPLETED) return new RacePrepareResponse { Error = ResponseError.INVALID_EVENT_STATE };
            if (car.EngineBlown) return new RacePrepareResponse { Error = ResponseError.CAR_ENGINE_BLOWN };
            if (u.Profile.Funds < ev.RaceCost) return new RacePrepareResponse { Error = ResponseError.RACE_NOT_ENOUGH_FUNDS };
            // the opponent: the best race another player ended on this distance, else a stock rival
            var best = s.Results.Where(x => x.User != u && x.Distance == ev.Distance && x.Details != null).OrderBy(x => x.Time).FirstOrDefault();
            var opponentCar = s.StockCar(best != null ? best.CarId : car.CarId);
            var game = new OpponentGame
            {
                Opponent = new Opponent { Id = best != null ? best.User.Id : 0, Name = best != null ? best.User.Profile.Username : "Rival", Clan = best != null ? best.User.Profile.Clan : 0 },
                OpponentCar = new OpponentCar { Id = opponentCar.Id, Name = opponentCar.Model, Details = opponentCar.Details, Customization = new Customization { StockPaintId = 2 } },
                RaceDetails = best != null ? best.Details : Recorded(ev.Distance, opponentCar.Details.Gears.Count),
            };
            int award = 500 + ev.RaceCost * 2;
            var cache = new RaceCache { OpponentGame = game, FundsAward = award, RaceStartTick = 0 };
            u.RaceCaches[ev.Id] = cache;
            // the events only when the client's are behind (the map refreshes its panel on them)
            var details = Events(car);
            return new RacePrepareResponse { SyncDetails = r.ChallengeEventSyncVersion != details.Version ? details : null, Profile = u.Profile, FinalFundsAwardOnWin = award, RaceCache = cache };
        }

        TBase RaceStart(RaceStartRequest r)
        {
            var car = Car(r.PlayerCarId);
            var ev = FindEvent(car, r.EventId);
            if (ev == null || ev.State == EventState.COMPLETED || !u.RaceCaches.ContainsKey(ev.Id)) return new RaceStartResponse { Error = ResponseError.INVALID_EVENT_STATE };
            if (car.EngineBlown) return new RaceStartResponse { Error = ResponseError.CAR_ENGINE_BLOWN };
            if (u.Profile.Funds < ev.RaceCost) return new RaceStartResponse { Error = ResponseError.RACE_NOT_ENOUGH_FUNDS };
            u.Profile.Funds -= ev.RaceCost;
            ev.State = EventState.STARTED;
            Events(car).Version++;
            return new RaceStartResponse { Profile = Changed(), SyncDetails = Events(car), RepairCost = 0, MaintenanceCost = 0 };
        }

        TBase RaceEnd(RaceEndRequest r)
        {
            var car = Car(r.PlayerCarId);
            var ev = FindEvent(car, r.EventId);
            if (ev == null || !u.RaceCaches.TryGetValue(ev.Id, out var cache)) return new RaceEndResponse { Error = ResponseError.INVALID_EVENT_STATE };
            var d = r.RaceDetails;
            var distance = d != null && d.__isset.distance ? d.Distance : ev.Distance;
            int opponentTime = r.OpponentRaceTime > 0 ? r.OpponentRaceTime : cache.OpponentGame.RaceDetails.RaceTime;
            bool finished = !r.EngineBlown && d != null && d.RaceTime > 0;
            bool win = r.CheatWin || (finished && (opponentTime <= 0 || d.RaceTime <= opponentTime));
            var p = u.Profile;
            var awards = new RaceAwards { Funds = win ? cache.FundsAward : 0, SkillFunds = 0, ClanPoints = win && p.__isset.clan ? 1 : 0 };
            p.Funds += awards.Funds;
            p.ClanPoints += awards.ClanPoints;
            if (p.ManagerRacesCount > 0) p.ManagerRacesCount--;
            car.TotalRaces++;
            if (win) car.WonRaces++;
            if (r.EngineBlown) car.EngineBlown = true;
            var mods = new PlayerCarModifications { TotalRaces = car.TotalRaces, WonRaces = car.WonRaces, EngineBlown = car.EngineBlown };
            if (finished)
            {
                car.Records ??= new Dictionary<Distance, PlayerCarRecords>();
                var old = car.Records.TryGetValue(distance, out var o) ? o : null;
                mods.Records = car.Records[distance] = new PlayerCarRecords
                {
                    BestTime = old != null && old.BestTime > 0 ? Math.Min(old.BestTime, d.RaceTime) : d.RaceTime,
                    TopSpeed = old != null ? Math.Max(old.TopSpeed, d.TopSpeed) : d.TopSpeed,
                };
                s.Results.Add(new RaceResult { User = u, EventId = ev.Id, CarId = car.CarId, Distance = distance, Time = d.RaceTime, Details = d });
            }
            State.Touch(u, car);
            mods.Version = car.Version;
            if (win) ev.Race++;
            else ev.Loss++;
            var details = Events(car);
            if (ev.Race >= ev.RaceCount || ev.Loss >= ev.LossCount)
            {
                ev.State = EventState.COMPLETED;
                details.AllEvents.Add(NewEvent(ev.Type, ev.Distance, ev.RaceCost));
            }
            details.Version++;
            return new RaceEndResponse { Awards = awards, Profile = Changed(), SyncDetails = details, PlayerCarModifications = mods };
        }

        List<Mail> Box(MailBoxType type) { return type == MailBoxType.SENT_ITEMS ? u.Sent : u.Inbox; }

        TBase SendMail(SendMailRequest r)
        {
            if (r.Recipients == null || r.Recipients.Count == 0) return new SendMailResponse { Error = ResponseError.TECHNICAL_ERROR };
            var to = new HashSet<User>();
            foreach (var address in r.Recipients)
                to.UnionWith(s.Users.Values.Where(x => address.Type == MailAddressType.BROADCAST
                    || (address.Type == MailAddressType.PERSONAL && x.Id == address.Id)
                    || (address.Type == MailAddressType.GROUP && x.Profile.__isset.clan && x.Profile.Clan == address.Id)));
            Func<Mail> mail = () => new Mail { Id = s.NextId(), Type = r.Type, Header = r.Header ?? "", Body = r.Body ?? "", Recipients = r.Recipients };
            foreach (var x in to) x.Inbox.Add(mail());
            if (r.KeepInSentBox) u.Sent.Add(mail());
            return new SendMailResponse();
        }

        TBase CheckMail(CheckMailRequest r)
        {
            var box = Box(r.MailBoxType);
            return new CheckMailResponse { SyncNeeded = box.Count != r.ExistingMailsCount || (box.Count > 0 && box.Max(m => m.Id) != r.LastMailId) };
        }

        TBase SyncMail(SyncMailRequest r)
        {
            var box = Box(r.MailBoxType);
            if (r.DeletedMails != null) box.RemoveAll(m => r.DeletedMails.Contains(m.Id));
            var existing = r.ExistingMails ?? new List<long>();
            return new SyncMailResponse { AddedMails = box.Where(m => !existing.Contains(m.Id)).ToList() };
        }

        TBase Leaderboard(LeaderboardRequest r)
        {
            var key = r.CarClassTierKey;
            var best = s.Results
                .Where(x => x.Distance == r.Distance && (!r.__isset.eventId || x.EventId == r.EventId) && (!r.__isset.carId || x.CarId == r.CarId)
                    && (key == null || (s.StockCar(x.CarId) is Car c && c.Cls == key.CarClass && c.Tier == key.Tier)))
                .GroupBy(x => x.User).Select(g => g.OrderBy(x => x.Time).First()).OrderBy(x => x.Time).ToList();
            var entries = best.Select((x, i) => new LeaderboardEntry { Name = x.User.Profile.Username, Rank = i, CarId = x.CarId, TimeInMillis = x.Time, CountryId = 0 }).ToList();
            var response = new LeaderboardResponse { Leaderboard = entries };
            int mine = best.FindIndex(x => x.User == u);
            if (mine >= 0) response.PlayerEntry = entries[mine];
            return response;
        }

        // Store receipts: each order/transaction is credited once with its product's premium amount.
        TBase Purchase(PurchaseRequest r)
        {
            var response = new PurchaseResponse();
            if (r.GooglePurchases != null)
                response.ProcessedGooglePurchaseOrderIds = r.GooglePurchases.Where(g => Credit("google:" + g.OrderId, g.ProductIdentifier, 1)).Select(g => g.OrderId).ToList();
            if (r.StoreKitTransactions != null)
                response.ProcessedStoreKitTransactionIdentifiers = r.StoreKitTransactions
                    .Where(t => Credit("storekit:" + t.TransactionIdentifier, t.ProductIdentifier, Math.Max(1, t.Quantity))).Select(t => t.TransactionIdentifier).ToList();
            response.Profile = Changed();
            return response;
        }

        bool Credit(string receipt, string productId, int quantity)
        {
            var product = s.Products.Products.FirstOrDefault(x => x.ProductId == productId);
            if (product == null) return false;
            if (s.ProcessedReceipts.Add(receipt)) u.Profile.PremiumFunds += product.PremiumAmount * quantity;
            return true;
        }

        TBase Transition(TransitionRequest r)
        {
            var car = Car(r.PlayerCarId);
            var stock = car == null ? null : s.StockCar(car.CarId);
            if (stock == null || !stock.__isset.transitiveTo || s.StockCar(stock.TransitiveTo) == null) return new TransitionResponse { Error = ResponseError.TECHNICAL_ERROR };
            var error = Pay(r.TransitionPrice);
            if (error != null) return new TransitionResponse { Error = error.Value };
            car.CarId = stock.TransitiveTo;
            State.Touch(u, car);
            u.Events.Remove(car.Id);
            return new TransitionResponse { Profile = Changed(), PlayerCars = u.Cars, SyncDetails = Events(car) };
        }

        TBase CrewPromoter(CrewPromoterRequest r)
        {
            var car = Car(r.PlayerCarId);
            if (car == null) return new CrewPromoterResponse { Error = ResponseError.PROMOTER_EVENT_TO_ASSIGN_NOT_FOUND };
            var details = Events(car);
            if (details.AllEvents.Any(e => e.AssignedByPromoter && e.State != EventState.COMPLETED))
                return new CrewPromoterResponse { Error = ResponseError.PROMOTER_ACTIVE_EVENT_ALREADY_EXISTS };
            var error = Pay(r.Price);
            if (error != null) return new CrewPromoterResponse { Error = error.Value };
            var ev = NewEvent(r.CreateEventType, Distance.DISTANCE_1_4, 0);
            ev.AssignedByPromoter = true;
            details.AllEvents.Add(ev);
            details.Version++;
            u.Profile.Crew[CrewSpeciality.PROMOTER].LastUseTime = State.Now();
            return new CrewPromoterResponse { Profile = Changed(), SyncDetails = details };
        }

        TBase CrewManager(CrewManagerRequest r)
        {
            var error = Pay(r.Price);
            if (error != null) return new CrewManagerResponse { Error = error.Value };
            int id = r.__isset.itemPricelistId ? r.ItemPricelistId : 0;
            u.Profile.ManagerRacesCount += id == network_commonConstants.CREW_MANAGER_10_RACES_PRICE_ID ? 10
                : id == network_commonConstants.CREW_MANAGER_50_RACES_PRICE_ID ? 50 : id == network_commonConstants.CREW_MANAGER_200_RACES_PRICE_ID ? 200 : 3;
            u.Profile.Crew[CrewSpeciality.MANAGER].LastUseTime = State.Now();
            return new CrewManagerResponse { Profile = Changed() };
        }

        TBase CrewRacer(CrewRacerRequest r)
        {
            var error = Pay(r.Price);
            if (error != null) return new CrewRacerResponse { Error = error.Value };
            u.Profile.Crew[CrewSpeciality.RACER].LastUseTime = State.Now();
            return new CrewRacerResponse { Profile = Changed() };
        }

        TBase VideoOffer(VideoOfferRequest r)
        {
            if (!u.Profile.Crew.TryGetValue(r.CrewToAwake, out var member)) return new VideoOfferResponse { Error = ResponseError.TECHNICAL_ERROR };
            member.LastUseTime = 0; // awake again
            return new VideoOfferResponse { Profile = Changed() };
        }

        TBase ClanStats(ClanStatsRequest r)
        {
            var clans = s.Users.Values.Where(x => x.Profile.__isset.clan).GroupBy(x => x.Profile.Clan)
                .Select(g => new ClanStats { ClanId = g.Key, ClanPoints = g.Sum(x => (long)x.Profile.ClanPoints), Coefficient = 100 })
                .OrderByDescending(c => c.ClanPoints).ToList();
            return new ClanStatsResponse { Stats = new ClanRaceStats { ClanStats = clans, TimeLeftMinutes = 24 * 60 - (int)DateTime.UtcNow.TimeOfDay.TotalMinutes } };
        }

        TBase PasswordRecovery(PasswordRecoveryRequest r)
        {
            var user = s.FindUser(r.UsernameOrEmail ?? "");
            return new PasswordRecoveryResponse { EmailSent = user != null && !string.IsNullOrEmpty(user.Profile.Email) };
        }

        TBase RepairEngine(EngineRepairRequest r)
        {
            var car = Car(r.PlayerCarId);
            if (car == null) return new EngineRepairResponse { Error = ResponseError.TECHNICAL_ERROR };
            var error = Pay(r.Price);
            if (error != null) return new EngineRepairResponse { Error = error.Value };
            car.EngineBlown = false;
            State.Touch(u, car);
            return new EngineRepairResponse { Profile = Changed(), PlayerCars = u.Cars };
        }

        TBase PurchaseSlots(InventoryPurchaseSlotRequest r)
        {
            var error = Pay(r.PurchasePrice);
            if (error != null) return new InventoryPurchaseSlotResponse { Error = error.Value };
            var p = u.Profile;
            p.InventoryPurchasedSlots += r.SlotsQuantity;
            foreach (var item in p.PendingInventoryItems.Where(i => r.PendingItems != null && r.PendingItems.Contains(i.Id)).ToList())
            {
                p.PendingInventoryItems.Remove(item);
                p.InventoryItems.Add(item);
            }
            return new InventoryPurchaseSlotResponse { Profile = Changed() };
        }

        TBase SellItems(InventorySaleRequest r)
        {
            var p = u.Profile;
            var sold = (r.Items ?? new List<InventoryItem>()).Select(i => (sold: i, own: p.InventoryItems.FirstOrDefault(o => o.Id == i.Id))).ToList();
            if (sold.Count == 0 || sold.Any(x => x.own == null)) return new InventorySaleResponse { Error = ResponseError.TECHNICAL_ERROR };
            foreach (var (item, own) in sold)
            {
                if (own.__isset.consumable && item.__isset.amount && item.Amount < own.Amount) own.Amount -= item.Amount;
                else p.InventoryItems.Remove(own);
            }
            if (r.SalePrice != null)
            {
                p.Funds += r.SalePrice.Amount;
                p.PremiumFunds += r.SalePrice.PremiumAmount;
            }
            return new InventorySaleResponse { Profile = Changed() };
        }
    }
}
