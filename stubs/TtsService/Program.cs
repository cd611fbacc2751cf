// Stand-in for the product's text-to-speech web service, which is not in this repository.
// It answers every endpoint that 003_Utils calls, plus the account sign-in endpoints, keeping its
// state in memory; it renders speech for real with espeak-ng and converts it with sox.
using Contracts;
using Dto;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Utils;

namespace TtsService {
    public static class Program {
        const int RegistrationAmount = 1000, ReferralAmount = 1000, BonusAmount = 100, PremiumBonusAmount = 10000;

        public static void Main(string[] args) => Start(args).WaitForShutdown();

        /// <summary>Starts the service on a free loopback port; returns its base address, e.g. http://127.0.0.1:41234/.</summary>
        public static string StartOnFreePort(out WebApplication app, params string[] args) {
            app = Start(args.Append("--urls=http://127.0.0.1:0").ToArray());
            return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First() + "/";
        }

        /// <summary>Starts the service with the usual host arguments (--urls, --MinAppVersion).</summary>
        public static WebApplication Start(string[] args) {
            var app = WebApplication.CreateBuilder(args).Build();
            string minAppVersion = app.Configuration["MinAppVersion"];
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TtsService-" + Guid.NewGuid().ToString("N"))).FullName;
            app.Lifetime.ApplicationStopped.Register(() => Directory.Delete(dir, true));

            var accounts = new ConcurrentDictionary<string, Account>();
            var logins = new ConcurrentDictionary<string, Account>();
            var tokens = new ConcurrentDictionary<string, Account>();
            var codes = new ConcurrentDictionary<string, Account>();
            var files = new ConcurrentDictionary<string, AudioDto>();

            // 003's SubscriptionUtils appends "/GetExpDate" to a base that may end with '/'.
            app.Use((c, next) => { c.Request.Path = new PathString(Regex.Replace(c.Request.Path.Value, "/{2,}", "/")); return next(c); });
            app.UseRouting();

            Account Auth(HttpContext c) {
                string header = c.Request.Headers.Authorization.ToString();
                return header.StartsWith("Bearer ") && tokens.TryGetValue(header.Substring(7), out var a) ? a : null;
            }
            void Post<T>(string path, Func<Account, T, IResult> handle) where T : new() =>
                app.MapPost(path, async (HttpContext c) => {
                    var account = Auth(c);
                    if (account == null) return Results.Unauthorized();
                    return handle(account, JsonConvert.DeserializeObject<T>(await new StreamReader(c.Request.Body).ReadToEndAsync()) ?? new T());
                });
            void Get(string path, Func<Account, IResult> handle) => app.MapGet(path, (HttpContext c) => Auth(c) is Account a ? handle(a) : Results.Unauthorized());

            // One balance-moving request at a time per user.
            IResult Locked(Account a, Func<IResult> action) {
                if (!UserLockConcurrencyIsNotExtension.Lock(a.Id)) return Results.StatusCode(StatusCodes.Status429TooManyRequests);
                try { return action(); } finally { UserLockConcurrencyIsNotExtension.Unlock(a.Id); }
            }

            AspNetUserDto SignIn(LoginProvider provider, string identifier, string name, string email) {
                Account account;
                bool existed;
                lock (logins) {
                    existed = logins.TryGetValue(provider + ":" + identifier, out account);
                    if (!existed) {
                        account = new Account { Id = Guid.NewGuid().ToString(), Name = name, Email = email, Provider = provider, LoginIdentifier = identifier, Registered = DateTimeOffset.UtcNow };
                        do account.UniqueId = ConcurrentRandomiser.GetRandomString(); while (!codes.TryAdd(account.UniqueId, account));
                        account.Deposit(DepositReason.Registration, RegistrationAmount);
                        accounts[account.Id] = logins[provider + ":" + identifier] = account;
                    }
                }
                string token = Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(32));
                tokens[token] = account;
                var dto = account.ToDto();
                dto.JwtToken = token;
                dto.IsExisted = existed;
                return dto;
            }

            app.MapPost("/api/account/GoogleSignIn", async (HttpContext c) => {
                var dto = JsonConvert.DeserializeObject<AspNetUserDto>(await new StreamReader(c.Request.Body).ReadToEndAsync());
                if (string.IsNullOrWhiteSpace(dto?.LoginIdentifier)) return Results.BadRequest();
                return Json(SignIn(LoginProvider.Google, dto.LoginIdentifier, dto.Name, dto.Email));
            });
            app.MapPost("/api/account/VkSignIn", async (HttpContext c) => {
                var dto = JsonConvert.DeserializeObject<VkSignInDto>(await new StreamReader(c.Request.Body).ReadToEndAsync());
                if (dto == null || dto.Id == 0 || string.IsNullOrWhiteSpace(dto.Token)) return Results.BadRequest();
                return Json(SignIn(LoginProvider.Vk, dto.Id.ToString(CultureInfo.InvariantCulture), "VK " + dto.Id, null));
            });

            // Audio
            Post<UserRenderDto>("/api/Audio/RenderV2", (a, dto) => Locked(a, () => {
                if (minAppVersion != null && !(Version.TryParse(dto.AppVersion?.ToString(), out var version) && version >= Version.Parse(minAppVersion)))
                    return Json(new KeyValuePair<string, string>("AppOutdated", null));
                string text = dto.Text ?? "";
                if (a.Balance < text.Length)
                    return Json(new KeyValuePair<string, string>("NotEnoughCoins", null));
                string fileName;
                do fileName = ConcurrentRandomiser.GetRandomString(); while (files.ContainsKey(fileName));
                var audio = new AudioDto {
                    UserId = a.Id, FileName = fileName, Text = text, Voice = dto.Voice, Emotion = dto.Emotion, Speed = dto.Speed, Language = dto.Language,
                    PreviewText = string.Join(" ", Regex.Split(text.Trim(), @"(?<=[.!?])\s+").Take(2)),
                    RenderStatus = RenderStatus.Pending, Mp3Link = "Files/" + fileName + ".mp3", OggLink = "Files/" + fileName + ".ogg",
                };
                files[fileName] = audio;
                lock (a.Renders) a.Renders.Insert(0, audio);
                a.Deposit(DepositReason.Render, -text.Length);
                _ = Task.Run(() => Render(a, audio, Path.Combine(dir, fileName), files));
                return Json(new KeyValuePair<string, string>("", fileName));
            }));
            Post<AspNetUserDto>("/api/Audio/GetRenders", (a, dto) => { lock (a.Renders) return Json(a.Renders.Take(dto.CountOfRenders).ToList()); });
            Post<AudioDto>("/api/Audio/GetAudioDetails", (a, dto) => a.FindRender(dto.FileName) is AudioDto audio ? Json(audio) : Results.NotFound());
            Post<AudioDto>("/api/Audio/DeleteRender", (a, dto) => {
                var audio = a.FindRender(dto.FileName);
                if (audio == null) return Json(false);
                lock (a.Renders) a.Renders.Remove(audio);
                files.TryRemove(audio.FileName, out _);
                DeleteFiles(Path.Combine(dir, audio.FileName));
                return Json(true);
            });
            app.MapGet("/api/Audio/Files/{name}.{ext}", (string name, string ext) =>
                (ext == "mp3" || ext == "ogg") && files.TryGetValue(name, out var audio) && audio.RenderStatus == RenderStatus.Completed
                    ? Results.File(Path.Combine(dir, name + "." + ext), ext == "mp3" ? "audio/mpeg" : "audio/ogg") : Results.NotFound());

            // User
            Post<AspNetUserDto>("/api/UserApi/GetBalance", (a, _) => Json(a.ToDto()));
            Post<AspNetUserDto>("/api/UserApi/GetDeposits", (a, _) => { lock (a.Deposits) return Json(Enumerable.Reverse(a.Deposits).ToList()); });
            Post<AspNetUserDto>("/api/UserApi/GetReferrals", (a, _) =>
                Json(accounts.Values.Where(child => child.ParentId == a.Id).OrderBy(child => child.Registered).Select(child => new ReferralDto { Name = child.Name, Income = ReferralAmount }).ToList()));
            Post<AspNetUserDto>("/api/UserApi/IsDailyBonusAvailable", (a, _) => Json(a.BonusStatus().IsAvailable));
            Get("/api/UserApi/GetDailyBonusStatus", a => Json(a.BonusStatus()));
            Post<AspNetUserDto>("/api/UserApi/GetDailyBonusV2", (a, _) => Locked(a, () => {
                var status = a.BonusStatus();
                if (!status.IsAvailable) {
                    status.AmountReceived = -1;
                    return Json(status);
                }
                int amount = status.IsPremium ? PremiumBonusAmount : BonusAmount;
                a.Deposit(DepositReason.Bonus, amount);
                a.LastBonus = DateTimeOffset.UtcNow;
                status = a.BonusStatus();
                status.AmountReceived = amount;
                return Json(status);
            }));
            Post<AspNetUserDto>("/api/UserApi/IsEnterPromocodeAvailable", (a, _) => Json(a.IsEnterPromocodeAvailable));
            Post<AspNetUserDto>("/api/UserApi/SetParentUser", (a, dto) => Locked(a, () => {
                if (!a.IsEnterPromocodeAvailable)
                    return Results.Text("A promo code can be entered only once, within 24 hours of registration.", statusCode: 400);
                if (dto.UniqueId == null || !codes.TryGetValue(dto.UniqueId, out var parent))
                    return Results.Text("There is no such promo code.", statusCode: 404);
                if (parent == a)
                    return Results.Text("You can't enter your own promo code.", statusCode: 400);
                a.ParentId = parent.Id;
                a.Deposit(DepositReason.Referal, ReferralAmount);
                parent.Deposit(DepositReason.Referal, ReferralAmount);
                return Results.Text($"The promo code has been accepted: you and {parent.Name} have got {ReferralAmount} characters each.");
            }));
            Post<AspNetUserDto>("/api/UserApi/SetCustomUniqueId", (a, dto) => {
                if (string.IsNullOrWhiteSpace(dto.UniqueId))
                    return Results.Text("The code can't be empty.", statusCode: 400);
                if (dto.UniqueId != a.UniqueId && !codes.TryAdd(dto.UniqueId, a))
                    return Results.Text($"The code {dto.UniqueId} is already taken, please choose another one.", statusCode: 409);
                if (dto.UniqueId != a.UniqueId) codes.TryRemove(a.UniqueId, out _);
                a.UniqueId = dto.UniqueId;
                return Results.Text($"Your referral code is now {a.UniqueId}.");
            });
            Post<AspNetUserDto>("/api/UserApi/SwitchKeepFiles", (a, _) => Json(a.KeepFiles = !a.KeepFiles));
            Post<AccountDeletionRequestDto>("/api/UserApi/DeleteAccount", (a, dto) => {
                accounts.TryRemove(a.Id, out _);
                codes.TryRemove(a.UniqueId, out _);
                logins.TryRemove(a.Provider + ":" + a.LoginIdentifier, out _);
                foreach (var token in tokens.Where(t => t.Value == a).Select(t => t.Key).ToList()) tokens.TryRemove(token, out _);
                lock (a.Renders) foreach (var audio in a.Renders) { files.TryRemove(audio.FileName, out _); DeleteFiles(Path.Combine(dir, audio.FileName)); }
                return Results.Text("Your account has been deleted.");
            });

            // Store purchases, checked against the billing stand-in
            Get("/api/UserApi/IsPremiumActive", a => Json(a.IsPremium));
            Post<SubscriptionDto>("/api/UserApi/SubscriptionPurchased", (a, dto) => {
                if (dto.PurchaseToken == null || !Billing.Paid.TryGetValue(dto.PurchaseToken, out var receipt) || receipt.Expires == null)
                    return Json(new SubscriptionResponseDto { SubscriptionStatusResponse = SubscriptionStatusResponse.PurchaseDoesntExist });
                var owner = Interlocked.CompareExchange(ref receipt.OwnerId, a.Id, null) ?? a.Id;
                var status = owner != a.Id ? SubscriptionStatusResponse.ActiveForAnotherJalsaRiaAccount
                    : receipt.Expires < DateTimeOffset.UtcNow ? SubscriptionStatusResponse.Expired : SubscriptionStatusResponse.Active;
                if (status == SubscriptionStatusResponse.Active) a.PremiumUntil = receipt.Expires.Value;
                return Json(new SubscriptionResponseDto { SubscriptionStatusResponse = status, ExpirationDate = receipt.Expires });
            });
            Post<PurchaseDto>("/api/UserApi/TopUpPurchased", (a, dto) => Locked(a, () => {
                if (dto.PurchToken == null || !Billing.Paid.TryGetValue(dto.PurchToken, out var receipt) || receipt.Expires != null
                    || Interlocked.CompareExchange(ref receipt.OwnerId, a.Id, null) != null)
                    return Results.BadRequest();
                a.Deposit(DepositReason.TopUp, Prices.GetAmountToAdd(receipt.Price));
                return Results.Ok();
            }));
            Post<AspNetUserDto>("/api/UserApi/GetListOfProducts", (a, _) => Json(Prices.PriceToCount.Keys.OrderBy(k => k).Select(k => k.ToString(CultureInfo.InvariantCulture)).ToList()));
            app.MapPost("/api/UserApi/GetExpDate", async (HttpContext c) => {
                var dto = JsonConvert.DeserializeObject<PurchTokenDto>(await new StreamReader(c.Request.Body).ReadToEndAsync());
                return dto?.PurchaseToken != null && Billing.Paid.TryGetValue(dto.PurchaseToken, out var receipt) && receipt.Expires != null
                    ? Json(new PurchTokenDto { PurchaseToken = dto.PurchaseToken, DateExpires = receipt.Expires.Value }) : Results.NotFound();
            });

            app.Start();
            return app;
        }

        static IResult Json(object value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");

        static void DeleteFiles(string path) {
            foreach (var ext in new[] { ".txt", ".wav", ".mp3", ".ogg" }) File.Delete(path + ext);
        }

        // espeak-ng in the voice's language and gender at speed x 175 words a minute, then sox to mp3 and ogg.
        static async Task Render(Account account, AudioDto audio, string path, ConcurrentDictionary<string, AudioDto> files) {
            string code = VoiceOption.VoiceList.FirstOrDefault(v => v.Language == audio.Language)?.LanguageCode?.ToLowerInvariant() ?? "en-us";
            VoiceGender? gender = VoiceOption.VoiceList.FirstOrDefault(v => v.Voice == audio.Voice)?.VoiceGender;
            string variant = gender == VoiceGender.Female ? "+f3" : gender == VoiceGender.Male ? "+m3" : "";
            await File.WriteAllTextAsync(path + ".txt", audio.Text);
            string seconds = await Run("espeak-ng", "-v", (code == "arb" ? "ar" : code) + variant, "-s", ((int)Math.Round(audio.Speed * 175)).ToString(CultureInfo.InvariantCulture), "-f", path + ".txt", "-w", path + ".wav") != null
                && await Run("sox", path + ".wav", path + ".mp3") != null
                && await Run("sox", path + ".wav", path + ".ogg") != null
                ? await Run("soxi", "-D", path + ".mp3") : null;
            File.Delete(path + ".txt");
            File.Delete(path + ".wav");
            if (seconds != null) {
                audio.Lenght = (int)Math.Round(double.Parse(seconds, CultureInfo.InvariantCulture));
                audio.RenderStatus = RenderStatus.Completed;
            } else {
                audio.RenderStatus = RenderStatus.Failed;
                account.Deposit(DepositReason.Refund, audio.Text.Length);
            }
            if (!files.ContainsKey(audio.FileName)) DeleteFiles(path); // deleted while rendering
        }

        /// <returns>The tool's standard output, or null when it fails.</returns>
        static async Task<string> Run(string tool, params string[] args) {
            try {
                var info = new ProcessStartInfo(tool) { RedirectStandardOutput = true, RedirectStandardError = true };
                foreach (var arg in args) info.ArgumentList.Add(arg);
                using var process = Process.Start(info);
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                await process.WaitForExitAsync();
                if (process.ExitCode == 0) return await output;
                Console.Error.WriteLine(tool + " failed: " + await error);
                return null;
            } catch (Exception e) {
                Console.Error.WriteLine(tool + " failed: " + e.Message);
                return null;
            }
        }

        class Account {
            public string Id, UniqueId, Name, Email, LoginIdentifier, ParentId;
            public LoginProvider Provider;
            public DateTimeOffset Registered, PremiumUntil;
            public DateTimeOffset? LastBonus;
            public bool KeepFiles;
            public readonly List<DepositDto> Deposits = new();
            public readonly List<AudioDto> Renders = new();

            public int Balance { get { lock (Deposits) return Deposits.Sum(d => d.Amount); } }
            public bool IsPremium => PremiumUntil > DateTimeOffset.UtcNow;
            public bool IsEnterPromocodeAvailable => ParentId == null && DateTimeOffset.UtcNow - Registered < TimeSpan.FromHours(24);

            public void Deposit(DepositReason reason, int amount) {
                lock (Deposits) Deposits.Add(new DepositDto { DateCreated = DateTimeOffset.UtcNow, DepositReason = reason, Amount = amount });
            }

            public AudioDto FindRender(string fileName) {
                lock (Renders) return Renders.FirstOrDefault(r => r.FileName == fileName);
            }

            public DailyBonusStatusDto BonusStatus() {
                var wait = LastBonus + TimeSpan.FromDays(1) - DateTimeOffset.UtcNow;
                return wait > TimeSpan.Zero
                    ? new DailyBonusStatusDto { IsAvailable = false, IsPremium = IsPremium, StringTimeNextBonusAvailable = wait.Value.ToString(@"hh\:mm\:ss") }
                    : new DailyBonusStatusDto { IsAvailable = true, IsPremium = IsPremium };
            }

            public AspNetUserDto ToDto() => new() {
                Id = Id, UniqueId = UniqueId, Name = Name, Email = Email, LoginProvider = Provider, LoginIdentifier = LoginIdentifier, Balance = Balance,
                DateRegistered = Registered, KeepFiles = KeepFiles,
            };
        }
    }

    /// <summary>
    /// Billing stand-in: the store's receipt check. It knows no paid receipt except those a test
    /// registers here, so every other purchase or subscription is refused.
    /// </summary>
    public static class Billing {
        internal class Receipt {
            public int Price;
            public DateTimeOffset? Expires;
            public string OwnerId;
        }

        internal static readonly ConcurrentDictionary<string, Receipt> Paid = new();

        /// <summary>Registers a paid top-up receipt of the given price (a price of <see cref="Prices"/>).</summary>
        public static void RegisterPaidTopUp(string purchaseToken, int pricePaid) => Paid[purchaseToken] = new Receipt { Price = pricePaid };

        /// <summary>Registers a paid subscription receipt running until the given date.</summary>
        public static void RegisterPaidSubscription(string purchaseToken, DateTimeOffset expires) => Paid[purchaseToken] = new Receipt { Expires = expires };
    }
}
