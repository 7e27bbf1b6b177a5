#!/usr/bin/env bash
# Makes the network namespace "lanvotro" in which the stand-in instruments, the tests and a trial
# run of the program live. Nothing in it reaches any other network. Of the loopback addresses only
# 127.0.0.1, .2 and .3 (the stand-in instruments) answer a ping, as hosts present on a LAN would;
# a veth pair with 198.51.100.1/24 is the "LAN card" that the chooser's scanner binds.
set -e
ip netns list | grep -qw lanvotro && exit 0
ip netns add lanvotro
ns() { ip netns exec lanvotro "$@"; }
ns ip link set lo up
ns ip link add lv0 type veth peer name lv1
ns ip addr add 198.51.100.1/24 dev lv0
ns ip link set lv0 up
ns ip link set lv1 up
ns nft add table ip lanvotro
ns nft add chain ip lanvotro in '{ type filter hook input priority 0; }'
ns nft add rule ip lanvotro in ip daddr 127.0.0.0/8 ip daddr != '{ 127.0.0.1, 127.0.0.2, 127.0.0.3 }' icmp type echo-request drop
