/*
 * Wraps the in-app billing plugin for subscriptions and top-ups. One shared semaphore makes each
 * method wait its turn, then connect, do its billing work, and always disconnect and release in
 * finally. FindAndConsume reports each unconsumed purchase to the web service and consumes it once
 * the service accepts it. The subscription methods fetch product details, buy a product or list
 * owned subscriptions, finalizing on Android. Every billing exception is caught, so failures show
 * up as null results or as nothing happening.
 */
using Contracts;
using Dto;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TextToSpeechApp
{
    public class InAppPurchaseProcessor
    {
        /// <summary>
        /// One permit shared by every method here, so at most one billing connection is open at a
        /// time. Each method releases it only after disconnecting.
        /// </summary>
        private static SemaphoreSlim ss = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Being async void, this can't be awaited by callers, and every exception is swallowed
        /// below.
        /// </summary>
        public static async void FindAndConsume(XamarinUser client)
        {
            await ss.WaitAsync();
            try
            {
                if(client != null && !string.IsNullOrWhiteSpace(client.Id))
                {
                    if (await CrossInAppBilling.Current.ConnectAsync(true))
                    {
                        //try to consume any purchases that are still pending e.g.if server handshake wasn't successful
                        var purchasePending = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase);

                        foreach (var purch in purchasePending)
                        {
                            if (purch.ConsumptionState == Plugin.InAppBilling.ConsumptionState.NoYetConsumed)
                            {
                                // The purchase goes to the service first and is consumed only when
                                // the service returns true. A purchase the service didn't record
                                // stays unconsumed for a later run.
                                if (await SendInAppPurchToServer.TopUpPurchased(new PurchaseDto()
                                { GoogleInternalPurchaseId = purch.Id, Payload = purch.Payload, PurchToken = purch.PurchaseToken, PurchasingState = purch.State.ToString(), DatePurchased = (DateTimeOffset)purch.TransactionDateUtc, UserId = client.Id, ProductId = purch.ProductId }, AppShared.BASE_USERAPI_ADDRESS, client.JwtToken))
                                {
                                    await CrossInAppBilling.Current.ConsumePurchaseAsync(purch.ProductId, purch.PurchaseToken);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                //intentional
            }
            finally
            {
                // Runs on every path, including the skip when the client is null or has no Id.
                await CrossInAppBilling.Current.DisconnectAsync();
                ss.Release();
            }
        }


        public static async Task<IEnumerable<InAppBillingProduct>> GetSubscriptionDetails(List<string> productIds)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                await ss.WaitAsync();
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    // A null result means either no connection or a caught exception, and callers
                    // can't tell which.
                    return null;
                }

                var details = await billing.GetProductInfoAsync(ItemType.Subscription, productIds.ToArray());

                return details;

            }
            catch (InAppBillingPurchaseException ex)
            {

            }
            catch (Exception ex)
            {

            }
            finally
            {
                await billing.DisconnectAsync();
                ss.Release();
            }

            return null;
        }

        public static async Task<InAppBillingPurchase> PurchaseSubscription(string productId, string payload)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                await ss.WaitAsync();
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    return null;
                }
                var purchase = await billing.PurchaseAsync(productId, ItemType.Subscription, null, null, null);

                if (purchase == null)
                {
                    return null;
                }
                else
                {
                    // On Android the purchase is finalized right after buying. On other platforms
                    // it is returned as it is.
                    if(Device.RuntimePlatform == Device.Android)
                    await CrossInAppBilling.Current.FinalizePurchaseAsync(purchase.PurchaseToken);
                    return purchase;
                }


            }
            catch (InAppBillingPurchaseException ex)
            {

            }
            catch (Exception ex)
            {

            }
            finally
            {
                await billing.DisconnectAsync();
                ss.Release();
            }

            return null;
        }

        public static async Task<IEnumerable<InAppBillingPurchase>> WasSubscriptionPurchased()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                await ss.WaitAsync();
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    return null;
                }

                var purchases = await billing.GetPurchasesAsync(ItemType.Subscription);

                if (purchases != null || purchases.Any())
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // Only the first unacknowledged subscription is finalized per call. Any
                        // others wait for later calls.
                        if (purchases.Any(p => !p.IsAcknowledged.Value))
                        {
                            var pur = purchases.FirstOrDefault(p => !p.IsAcknowledged.Value);
                            await CrossInAppBilling.Current.FinalizePurchaseAsync(pur.PurchaseToken);

                        }
                    }
                    return purchases;
                }

                else return null;


            }
            catch (InAppBillingPurchaseException ex)
            {

            }
            catch (Exception ex)
            {

            }
            finally
            {
                await billing.DisconnectAsync();
                ss.Release();
            }

            return null;
        }
    }
}
